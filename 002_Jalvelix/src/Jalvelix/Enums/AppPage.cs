/*
 * Lists the app's pages with fixed integer codes; Feed is zero and so is also the default value.
 */
namespace Jalvelix.Enums
{
    public enum AppPage
    {
        Feed = 0,
        AddExpense = 1,
        AddFuel = 2,
        AddMaintenance = 3,
        AddMileage = 4,
        Settings = 5,
        Login = 6,
        Event = 7,
        Notification = 8,
        Filter = 9,
        Information = 10,
        Tweet = 11,
        Evals = 12,
    }
}
