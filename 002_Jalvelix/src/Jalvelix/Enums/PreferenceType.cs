/*
 * Keys for user preferences, coded 0 to 26, covering sync and sound, expense filters, measurement
 * units, currency, theme and display formats.
 */
namespace Jalvelix.Enums
{
    public enum PreferenceType
    {
        CloudKitSync = 0,
        SoundEffect = 1,
        ShowSalaryHistoryGraph = 2,
        /// <summary>
        /// Codes 3 to 12 are the per-category expense filters.
        /// </summary>
        FuelExpenseFilter = 3,
        MaintenanceExpenseFilter = 4,
        VehiclePaymentFilter = 5,
        VehiclePartsFilter = 6,
        VehicleParkingFilter = 7,
        VehicleRentalFilter = 8,
        VehicleTowingFilter = 9,
        VehicleWashFilter = 10,
        TollsExpenseFilter = 11,
        OtherExpenseFilter = 12,
        Performance = 13,
        /// <summary>
        /// Codes 14 to 20 name units of measure.
        /// </summary>
        FuelConsumptionUnit = 14,
        FuelType = 15,
        FuelUnit = 16,
        StorageUnit = 17,
        DistanceUnit = 18,
        HeightUnit = 19,
        WeightUnit = 20,
        Currency = 21,
        Theme = 22,
        RegionFormat = 23,
        TimeFormat = 24,
        ShowNewUserWalkthru = 25,
        MEDIA_Thumbnail = 26
    }
}
