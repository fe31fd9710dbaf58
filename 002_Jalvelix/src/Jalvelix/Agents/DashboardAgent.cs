using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.UoW;
using Jalvelix.Models;
using Jalvelix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace Jalvelix.Agents
{
	/// <summary>
	/// Each member opens its own unit of work and hands it to a new DashboardService, so nothing is
	/// shared between calls.
	/// </summary>
	public class DashboardAgent : AgentBase, IDashboardAgent
	{
		public async Task<IEnumerable<Preference>> GetSettings()
		{
			using var uow = new EFRepositoryUnitOfWork();

			return await new DashboardService(uow).GetSettingsAsync();
		}	
		
		public async Task UpdateProfile(Guid id)
		{
			using var uow = new EFRepositoryUnitOfWork();

			await new DashboardService(uow).SetCurrentVehicleAsync(id);
		}

		public async Task<IEnumerable<Vehicle>> GetVehicles()
		{
			using var uow = new EFRepositoryUnitOfWork();

			return await new DashboardService(uow).GetVehiclesAsync();
		}

		public async Task<IEnumerable<Expense>> GetMostRecentExpensesByVehicle(Guid vehicleId, int expenseType, DateTime filterDate, bool isDeleted = false)
		{
			using var uow = new EFRepositoryUnitOfWork();

			// This keeps the vehicle's expenses of that type in filterDate's calendar month and
			// year, newest first. A filterDate in March keeps every March day of the same year.
			// ToList runs before the unit of work is disposed.
			return new DashboardService(uow).GetExpenseRange(r => r.VehicleId.Equals(vehicleId) && r.ExpenseType.Equals(expenseType) && r.Date.Year.Equals(filterDate.Year)
											   && r.Date.Month.Equals(filterDate.Month) && r.IsDeleted.Equals(isDeleted)).OrderByDescending(o => o.Date).ToList();
		}

		public async Task<IEnumerable<Maintenance>> GetUpcomingMaintenances(Guid vehicleId, DateTime filterDate)
		{
			using var uow = new EFRepositoryUnitOfWork();

			// Earliest ServiceDate comes first. The list is built while the unit of work is still
			// open.
			return (await new DashboardService(uow).GetUpcomingMaintenancesAsync(vehicleId, filterDate)).OrderBy(o => o.ServiceDate).ToList();
		}

		#region IDashboardAgent

		/// <summary>
		/// The colour of the segmented controls: the current theme's fill colour.
		/// </summary>
		public Color GetSegmentColor()
		{
			using var uow = new EFRepositoryUnitOfWork();

			// The interface member is synchronous, so the theme lookup is waited on here.
			// default(Color) comes back when there is no theme or it has no fill colour.
			var theme = new DashboardService(uow).GetCurrentThemeAsync().GetAwaiter().GetResult();
			return theme?.FillColor == null ? default : Repositories.ThemeRepository.ToColor(theme.FillColor);
		}

		/// <summary>
		/// Records the logo of the vehicle shown.
		/// </summary>
		public void SetCurrentVehicleLogo(int vehicleLogoId)
		{
			using var uow = new EFRepositoryUnitOfWork();

			// This blocks until the save finishes, so the unit of work is not disposed while the
			// save is still running.
			new DashboardService(uow).SaveVehicleLogoAsync(vehicleLogoId).GetAwaiter().GetResult();
		}

		public IEnumerable<Preference> GetDashboardPreferences(Func<Preference, bool> predicate)
		{
			using var uow = new EFRepositoryUnitOfWork();

			return new DashboardService(uow).GetPreferenceRange(predicate);
		}

		public IEnumerable<Expense> GetExpenseRange(Func<Expense, bool> predicate)
		{
			using var uow = new EFRepositoryUnitOfWork();

			return new DashboardService(uow).GetExpenseRange(predicate);
		}

		/// <summary>
		/// Of the expenses that the predicate takes, one of the day that holds the most of them.
		/// </summary>
		public Expense GetMostFrequentDateRange(Func<Expense, bool> predicate)
		{
			using var uow = new EFRepositoryUnitOfWork();

			return new DashboardService(uow).GetMostFrequentExpense(predicate);
		}

		/// <summary>
		/// The totals of the expenses that each function picks: the summary's and each category's.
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
			using var uow = new EFRepositoryUnitOfWork();

			return new DashboardService(uow).GetDashboardItem(summary, maintenance, fuel, autopart, autoWash, rental, parking, tollway, other, installment);
		}

		/// <summary>
		/// The expenses of the day: the vehicle they were for and their amount.
		/// </summary>
		public async Task<DashboardItem> GetExpenseByDateNavigationToDashboard(DateTime date)
		{
			using var uow = new EFRepositoryUnitOfWork();

			return await new DashboardService(uow).GetExpensesOfDateAsync(date);
		}

		/// <summary>
		/// The vehicle's profile images; none while no vehicle is shown (the dashboard asks before it picks one).
		/// </summary>
		public async Task<List<VehicleImage>> GetVehicleProfileImage(VehicleItem vehicle)
		{
			if (vehicle == null)
				return new List<VehicleImage>();

			using var uow = new EFRepositoryUnitOfWork();

			return (await new DashboardService(uow).GetProfileImagesAsync(vehicle.Id)).ToList();
		}

		#endregion
	}
}
