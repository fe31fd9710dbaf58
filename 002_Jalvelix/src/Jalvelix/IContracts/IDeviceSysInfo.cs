namespace Jalvelix.IContracts
{
    /// <summary>
    /// The platform's device information service; no file asks it for anything yet.
    /// </summary>
    public interface IDeviceSysInfo
    {
    }
}
