namespace Jalvelix.iOS.Enums
{
    /// <summary>
    /// How a CloudKit class's save or fetch ended. The iOS CloudKit classes name it Jalvelix.iOS.Enums.Error;
    /// it lives with the contracts because IVehicleCloudKit's members return it.
    /// </summary>
    public enum Error
    {
        None = 0,
        Success,
        Sucess = Success,
        NoError = Success,
        Error,
        StandardError,
        Failure,
        FailedToFetch,
        Save_Local_Complete,
        LimitExceeded,
        NetworkIssue,
        CouldNotBeSaved
    }
}
