namespace Jalvelix.EF.Models
{
    /// <summary>
    /// The preferences that are shown as information, by their PreferenceType value; the name before
    /// "Preference" is what is displayed.
    /// </summary>
    public enum InformationPreference
    {
        /// <summary>
        /// These numbers are the stored PreferenceType values. Keep each one as it is and add new
        /// preferences after 12 instead of renumbering.
        /// </summary>
        CloudKitSyncPreference = 0,
        SoundEffectPreference = 1,
        ShowSalaryHistoryGraphPreference = 2,
        FuelExpenseFilterPreference = 3,
        MaintenanceExpenseFilterPreference = 4,
        VehiclePaymentFilterPreference = 5,
        VehiclePartsFilterPreference = 6,
        VehicleParkingFilterPreference = 7,
        VehicleRentalFilterPreference = 8,
        VehicleTowingFilterPreference = 9,
        VehicleWashFilterPreference = 10,
        TollsExpenseFilterPreference = 11,
        OtherExpenseFilterPreference = 12
    }
}
