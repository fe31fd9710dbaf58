/*
 * Time spans for an expense report, coded 0 to 7 and ending with All.
 */
namespace Jalvelix.Enums
{
    public enum ExpenseReportFilter
    {
        ThreeMonths = 0,
        FiveMonths = 1,
        SixMonth = 2,
        SevenMonths = 3,
        TwelveMonths = 4,
        FiveYears = 5,
        TenYears = 6,
        All = 7
    }
}
