using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.Specification;

namespace Jalvelix.Services
{
    /// <summary>
    /// The expenses of the expense report.
    /// </summary>
    public partial class ExpenseService
    {
        /// <summary>
        /// The primary vehicle's expenses (those not deleted) from the start to the end of the period, of the kind the
        /// report sums: 0 every expense, 1 fuel, 2 maintenance.
        /// </summary>
        public Task<IEnumerable<Expense>> GetExpensesByReportTypeAsync(int reportType, DateTime startDateTime, DateTime endDateTime)
        {
            // Any other report type, e.g. 0, leaves this null, so every expense type counts.
            int? expenseType = reportType == (int)ExpenseReportFilterType.Gas ? (int)ExpenseType.Fuel
                : reportType == (int)ExpenseReportFilterType.Maintenance ? (int)ExpenseType.Maintenance
                : null;

            // Both bounds are inclusive and compare the full date and time, so an end at midnight
            // leaves out that day's later expenses.
            return GetExpenseAsync(new DirectSpecification<Expense>(e => !e.IsDeleted && e.Vehicle.IsPrimaryVehicle
                && e.CreatedDate >= startDateTime && e.CreatedDate <= endDateTime
                && (expenseType == null || e.ExpenseType == expenseType)));
        }
    }
}
