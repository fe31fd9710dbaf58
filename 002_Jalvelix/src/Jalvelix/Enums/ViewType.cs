/*
 * View kinds coded 0 to 13; the same names carry other codes than in AppEntityType, for example
 * Vehicle is 0 here and 1 there.
 */
namespace Jalvelix.Enums
{
    public enum ViewType
    {        
        Vehicle = 0,
        Maintenance = 1,
        Shop = 2,            
        Expense = 3,
        Payment = 4,
        VehicleInsurance = 5,
        InsuranceCompany = 6,
        DeveloperApps = 7,
        RateApp = 8,
        IAP = 9,
        Mileage = 10,
        EmergencyContact = 11,
        VehicleTemp = 12,
        Settings = 13
    }
}
