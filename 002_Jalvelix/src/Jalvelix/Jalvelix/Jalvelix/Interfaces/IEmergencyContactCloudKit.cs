namespace Jalvelix.IContracts
{
    public interface IEmergencyContactCloudKit
    {
    }
}
