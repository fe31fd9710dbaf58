namespace Jalvelix.IContracts
{
    /// <summary>
    /// The agent that CloudKitSyncViewModel is given; the sync calls nothing on it (it reaches iCloud through the
    /// CloudKit classes). The class that declares it, CloudKitAgent, is another version's and stays out (README).
    /// </summary>
    public interface ICloudKitAgent
    {
    }
}
