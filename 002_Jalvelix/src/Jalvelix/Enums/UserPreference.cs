namespace Jalvelix.Enums
{
    /// <summary>
    /// The preferences as the expense report names them: those that the app keeps under PreferenceType have its
    /// numbers; the vehicle logo and the report's default period are the report's own.
    /// </summary>
    public enum UserPreference
    {
        /// <summary>
        /// These three share PreferenceType's numbers, so a cast between the two enums keeps the
        /// preference.
        /// </summary>
        ActualUsedGasVolumeUnit = PreferenceType.FuelUnit,
        DistanceUnit = PreferenceType.DistanceUnit,
        FuelConsumptionUnit = PreferenceType.FuelConsumptionUnit,
        VehicleLogo = 100,
        DefaultDateReportView = 101
    }
}
