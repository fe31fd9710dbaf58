/*
 * Three foreign key kinds, with Maintenance as the zero default.
 */
namespace Jalvelix.Enums
{
    public enum ForeignKeyType
    {
        Maintenance = 0,
        Vehicle = 1,
        VehicleInsurance = 2
    }
}
