/*
 * Expense categories, each with a fixed integer code; LeasePayment is zero and so the default, and
 * Other is 12.
 */
namespace Jalvelix.Enums
{
    public enum ExpenseType
    {
        LeasePayment = 0,
        VehicleWash = 1,
        AutoParts = 2,
        Parking = 3,
        RegistrationFees = 4,
        SmogTestFees = 5,
        Insurance = 6,
        Fuel = 7,
        Maintenance = 8,
        Rental = 9,
        Towing = 10,
        Tolls = 11,        
        Other = 12
    }
}
