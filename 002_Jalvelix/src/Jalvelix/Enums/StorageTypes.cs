namespace Jalvelix.Enums
{
    /// <summary>
    /// Where a document's file is: on this device, or stored with the records.
    /// </summary>
    public enum StorageTypes
    {
        Local,
        Remote
    }
}
