/*
 * Declares what the dashboard and report view models call: theme colour, vehicle logo, filtered
 * preferences and expenses, the totals built from ten expense selectors, a day's totals, and a
 * vehicle's profile images. The filters are plain Func delegates, not expression trees, so each
 * caller passes ordinary code that the implementation runs against each preference or expense.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.IContracts
{
    /// <summary>
    /// The dashboard and the expense report, as their view models reach them.
    /// </summary>
    public interface IDashboardAgent
    {
        /// <summary>
        /// Returns a Xamarin.Forms Color, so implementations depend on the UI library, not only on
        /// data.
        /// </summary>
        Color GetSegmentColor();

        void SetCurrentVehicleLogo(int vehicleLogoId);

        IEnumerable<Preference> GetDashboardPreferences(Func<Preference, bool> predicate);

        IEnumerable<Expense> GetExpenseRange(Func<Expense, bool> predicate);

        Expense GetMostFrequentDateRange(Func<Expense, bool> predicate);

        /// <summary>
        /// Each of the ten delegates maps a sequence of expenses to another sequence; one
        /// DashboardItem is built from all ten results.
        /// </summary>
        DashboardItem GetDashboardItem(Func<IEnumerable<Expense>, IEnumerable<Expense>> summary,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> maintenance,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> fuel,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> autopart,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> autoWash,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> rental,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> parking,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> tollway,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> other,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> installment);

        /// <summary>
        /// Gives the dashboard item for a single date, as ShowReportOfDate's day picker needs.
        /// </summary>
        Task<DashboardItem> GetExpenseByDateNavigationToDashboard(DateTime date);

        Task<List<VehicleImage>> GetVehicleProfileImage(VehicleItem vehicle);
    }
}
