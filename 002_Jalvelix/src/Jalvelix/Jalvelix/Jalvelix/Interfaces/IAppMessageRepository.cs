namespace Jalvelix.IContracts
{
    public interface IAppMessageRepository
    {
    }
}
