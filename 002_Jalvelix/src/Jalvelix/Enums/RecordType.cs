namespace Jalvelix.Enums
{
    /// <summary>
    /// The kinds of record that the iCloud sync sends and fetches: the record types of the CloudKit classes.
    /// </summary>
    public static class RecordType
    {
        public const string Shop = "Shop";
        public const string Vehicle = "Vehicle";
        public const string Mileage = "Mileage";
        public const string ScheduledService = "ScheduledService";
        public const string Maintenance = "Maintenance";
        public const string EmergencyContact = "EmergencyContact";
        public const string InsuranceCompany = "InsuranceCompany";
        public const string VehicleInsurance = "VehicleInsurance";
        public const string SupportingDocument = "SupportingDocument";
        public const string Expense = "Expense";
        public const string Media = "Media";
    }
}
