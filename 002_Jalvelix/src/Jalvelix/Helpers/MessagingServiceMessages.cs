namespace Jalvelix.Helpers
{
    /// <summary>
    /// The messages that the view models send through MessagingCenter.
    /// </summary>
    public static class MessagingServiceMessages
    {
        public const string RefreshInsuranceCompaniesList = nameof(RefreshInsuranceCompaniesList);
        public const string RefreshVehicleInsurancesList = nameof(RefreshVehicleInsurancesList);
    }
}
