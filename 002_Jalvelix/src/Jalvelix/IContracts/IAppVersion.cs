namespace Jalvelix.IContracts
{
    /// <summary>
    /// The platform's app version service; no file asks it for anything yet.
    /// </summary>
    public interface IAppVersion
    {
    }
}
