/*
 * Names the kinds of records the app handles, each with a fixed integer code from 0 to 10.
 */
namespace Jalvelix.Enums
{
    public enum AppEntityType
    {
        All = 0,
        Vehicle = 1,
        Shop = 2,
        Maintenance = 3,
        Service = 4,
        Expense = 5,
        InsuranceCompany = 6,
        VehicleInsurance = 7,
        Mileage = 8,
        EmergencyContact = 9,
        AppMessage = 10,        
    }
}
