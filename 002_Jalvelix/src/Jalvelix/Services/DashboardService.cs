using Jalvelix.IContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.Models;

namespace Jalvelix.Services
{
    //-------------------Core Services-----------------------------------

    public class DashboardService : IDashboardService
    {
        #region privates
        public IRepositoryUnitOfWork _UnitOfWork = null;
        #endregion

        public DashboardService( IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }

        #region IDashboardService

        /// <summary>
        /// The app's settings: its preferences.
        /// </summary>
        public async Task<IEnumerable<Preference>> GetSettingsAsync()
        {
            return await _UnitOfWork.PreferenceRepository.GetPreferencesAsync();
        }

        /// <summary>
        /// Makes the vehicle the current one: the primary vehicle.
        /// </summary>
        public async Task SetCurrentVehicleAsync(Guid id)
        {
            await _UnitOfWork.VehicleRepository.SetPrimaryVehicleAsync(id);
        }

        public async Task<IEnumerable<Vehicle>> GetVehiclesAsync()
        {
            return await _UnitOfWork.VehicleRepository.GetVehiclesAsync();
        }

        /// <summary>
        /// The vehicle's maintenances from the date on.
        /// </summary>
        public async Task<IEnumerable<Maintenance>> GetUpcomingMaintenancesAsync(Guid vehicleId, DateTime filterDate)
        {
            return await _UnitOfWork.MaintenanceRepository.GetMaintenancesAsync(vehicleId, filterDate);
        }

        public async Task<AppTheme> GetCurrentThemeAsync()
        {
            return await _UnitOfWork.ThemeRepository.GetCurrentAppThemeAsync();
        }

        /// <summary>
        /// Records the logo of the vehicle shown: the vehicle logo preference's value, added where there is none.
        /// </summary>
        public async Task SaveVehicleLogoAsync(int vehicleLogoId)
        {
            var preference = await _UnitOfWork.PreferenceRepository.GetPreferenceByTypeAsync((int)UserPreference.VehicleLogo);

            if (preference == null)
            {
                // A new preference gets only DateAdded; LastUpdatedDate is set only on updates.
                await _UnitOfWork.PreferenceRepository.AddPreferenceAsync(new Preference { Id = Guid.NewGuid(), PreferenceType = (int)UserPreference.VehicleLogo, Value = vehicleLogoId, DateAdded = DateTime.Now });
                return;
            }

            preference.Value = vehicleLogoId;
            preference.LastUpdatedDate = DateTime.Now;
            await _UnitOfWork.PreferenceRepository.UpdatePreferenceAsync(preference);
        }

        /// <summary>
        /// The preferences that the predicate takes.
        /// </summary>
        public IEnumerable<Preference> GetPreferenceRange(Func<Preference, bool> predicate)
        {
            // GetAwaiter().GetResult() blocks the caller until the repository finishes, and
            // rethrows its exception unwrapped. ToList runs the predicate once, now, rather than
            // on each later enumeration.
            return _UnitOfWork.PreferenceRepository.GetPreferencesAsync().GetAwaiter().GetResult().Where(predicate).ToList();
        }

        /// <summary>
        /// The expenses (those not deleted) that the predicate takes.
        /// </summary>
        public IEnumerable<Expense> GetExpenseRange(Func<Expense, bool> predicate)
        {
            return _UnitOfWork.ExpenseRepository.GetExpensesAsync(false).GetAwaiter().GetResult().Where(predicate).ToList();
        }

        /// <summary>
        /// Of the expenses that the predicate takes, one of the day that holds the most of them; none where it takes none.
        /// </summary>
        public Expense GetMostFrequentExpense(Func<Expense, bool> predicate)
        {
            // OrderByDescending is a stable sort, so among days tied on count, the day whose
            // expense came first in the list wins. First then gives that day's earliest listed
            // expense. For example, expenses dated Mon, Tue, Tue give the first Tue one. With no
            // expenses, FirstOrDefault is null and ?. returns null.
            return GetExpenseRange(predicate)
                .GroupBy(e => e.CreatedDate.Date)
                .OrderByDescending(day => day.Count())
                .FirstOrDefault()?
                .First();
        }

        /// <summary>
        /// The totals of the expenses (those not deleted) that each function picks: the summary's and each category's.
        /// The code is 1 where the summary picks none.
        /// </summary>
        public DashboardItem GetDashboardItem(Func<IEnumerable<Expense>, IEnumerable<Expense>> summary,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> maintenance,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> fuel,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> autopart,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> autoWash,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> rental,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> parking,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> tollway,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> other,
            Func<IEnumerable<Expense>, IEnumerable<Expense>> installment)
        {
            // Expenses are read once, and every function is applied to the same list. An empty
            // result sums to 0.
            var expenses = GetExpenseRange(e => true);
            // The summary is materialised because it is used twice, for the count and for the sum.
            var summed = summary(expenses).ToList();

            return new DashboardItem
            {
                DashboardCode = summed.Count == 0 ? 1 : 0,
                TotalExpenses = summed.Sum(e => e.Amount).ToString(),
                Maintenance = maintenance(expenses).Sum(e => e.Amount),
                Fuel = fuel(expenses).Sum(e => e.Amount),
                AutoPart = autopart(expenses).Sum(e => e.Amount),
                AutoWash = autoWash(expenses).Sum(e => e.Amount),
                Rental = rental(expenses).Sum(e => e.Amount),
                Parking = parking(expenses).Sum(e => e.Amount),
                TollWay = tollway(expenses).Sum(e => e.Amount),
                Other = other(expenses).Sum(e => e.Amount),
                Installment = installment(expenses).Sum(e => e.Amount),
            };
        }

        /// <summary>
        /// The expenses of the day: the vehicle they were for (that of the first) and their amount; neither where there are none.
        /// </summary>
        public async Task<DashboardItem> GetExpensesOfDateAsync(DateTime date)
        {
            // Only the date parts are compared, so any time of day on that date matches. A date of
            // 14:30 on 3 May selects every expense dated 3 May.
            var expenses = GetExpenseRange(e => e.CreatedDate.Date == date.Date);
            var first = expenses.FirstOrDefault();

            return new DashboardItem
            {
                Vehicle = first == null ? null : new VehicleItem(await _UnitOfWork.VehicleRepository.GetVehicleByIdAsync(first.VehicleId)),
                VehicleId = first?.VehicleId ?? Guid.Empty,
                Amount = first == null ? null : expenses.Sum(e => e.Amount).ToString(),
                Period = date.ToShortDateString(),
            };
        }

        /// <summary>
        /// The vehicle's profile images.
        /// </summary>
        public async Task<IEnumerable<VehicleImage>> GetProfileImagesAsync(Guid vehicleId)
        {
            return (await _UnitOfWork.VehicleRepository.GetVehicleImagesAsync(vehicleId)).Where(i => i.IsProfileImage).ToList();
        }

        #endregion
    }
}
