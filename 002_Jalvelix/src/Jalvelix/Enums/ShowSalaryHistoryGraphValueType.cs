/*
 * A No/Yes choice for showing the salary history graph; No is zero.
 */
namespace Jalvelix.Enums
{
    public enum ShowSalaryHistoryGraphValueType
    {
        No = 0,
        Yes = 1
    }
}
