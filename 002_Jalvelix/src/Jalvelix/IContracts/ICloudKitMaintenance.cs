namespace Jalvelix.IContracts
{
    /// <summary>
    /// The CloudKit housekeeping (CloudKitMaintenance): the checks of the records' integrity in iCloud. It has no
    /// member yet.
    /// </summary>
    public interface ICloudKitMaintenance
    {
    }
}
