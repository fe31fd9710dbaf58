namespace Jalvelix.IContracts
{
    /// <summary>
    /// The platform's path of the EF database (the iOS head's EFPath); no file asks it for anything yet.
    /// </summary>
    public interface IEFPath
    {
    }
}
