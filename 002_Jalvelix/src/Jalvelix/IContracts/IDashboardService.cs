/*
 * Dashboard data contract: async reads of settings, vehicles, a vehicle's upcoming maintenance,
 * the theme and profile images, async writes of the current vehicle and its logo, and synchronous
 * filtering and totalling of expenses.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IDashboardService
    {
        Task<IEnumerable<Preference>> GetSettingsAsync();

        /// <summary>
        /// Vehicles are identified by Guid here, while the logo is a plain int id.
        /// </summary>
        Task SetCurrentVehicleAsync(Guid id);

        Task<IEnumerable<Vehicle>> GetVehiclesAsync();

        /// <summary>
        /// Takes both the vehicle's Guid and a date that bounds which maintenances are returned.
        /// </summary>
        Task<IEnumerable<Maintenance>> GetUpcomingMaintenancesAsync(Guid vehicleId, DateTime filterDate);

        Task<AppTheme> GetCurrentThemeAsync();

        Task SaveVehicleLogoAsync(int vehicleLogoId);

        /// <summary>
        /// These synchronous members take the same delegate filters as IDashboardAgent, so they
        /// cannot be awaited and run on the caller's thread.
        /// </summary>
        IEnumerable<Preference> GetPreferenceRange(Func<Preference, bool> predicate);

        IEnumerable<Expense> GetExpenseRange(Func<Expense, bool> predicate);

        /// <summary>
        /// Same parameter shape as the agent's GetMostFrequentDateRange, returning one Expense.
        /// </summary>
        Expense GetMostFrequentExpense(Func<Expense, bool> predicate);

        /// <summary>
        /// Same ten-selector signature as IDashboardAgent.GetDashboardItem, each selector narrowing
        /// a sequence of expenses.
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
        /// Async counterpart of the agent's GetExpenseByDateNavigationToDashboard, taking the date
        /// alone.
        /// </summary>
        Task<DashboardItem> GetExpensesOfDateAsync(DateTime date);

        /// <summary>
        /// Takes the vehicle's Guid and returns an IEnumerable, where the agent takes a VehicleItem
        /// and returns a List.
        /// </summary>
        Task<IEnumerable<VehicleImage>> GetProfileImagesAsync(Guid vehicleId);
    }
}
