namespace Jalvelix.Enums
{
    /// <summary>
    /// What the expense report sums: the cost of every expense, the fuel bought, or the cost of maintenance.
    /// </summary>
    public enum ExpenseReportFilterType
    {
        Cost = 0,
        Gas = 1,
        Maintenance = 2
    }
}
