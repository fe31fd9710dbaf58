namespace Jalvelix.IContracts
{
    public interface IEmergencyContactRepository
    {
    }
}
