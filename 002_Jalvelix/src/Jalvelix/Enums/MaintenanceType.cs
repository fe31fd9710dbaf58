/*
 * Six maintenance categories coded 0 to 5, with OilChange as the default.
 */
namespace Jalvelix.Enums
{
    public enum MaintenanceType
    {
        OilChange = 0,
        Tires = 1,
        Engine = 2,
        GeneralInspection = 3,
        Brakes = 4,
        Radiator = 5
    }
}
