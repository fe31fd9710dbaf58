using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.UoW;
using Xamarin.Essentials;


namespace Jalvelix.Agents
{
	public class DashboardAgent : AgentBase, IDashboardAgent
	{
		public async Task<IEnumerable<Preference>> GetSettings()
		{
			using var uow = new EFRepositoryUnitOfWork();

			return await uow.PreferenceRepo.FindByCategoryAsync(APP_SETTINGS);
		}	
		
		public async Task UpdateProfile(Guid id)
		{
			using var uow = new EFRepositoryUnitOfWork();

			var pref = await uow.PreferenceRepo.FindByKeyAsync("CurrentVehicle");

			if (pref != null)
			{
				await uow.PreferenceRepo.UpdateAsync(pref, id.ToString());
			}
			else
			{
				pref = new Preference {Category = "AppSettings", Key = "CurrentVehicle", Value = id.ToString()};
				await uow.PreferenceRepo.AddAsync(pref);
			}
			
			await uow.CompleteAsync();
		}

		public async Task<IEnumerable<Vehicle>> GetVehicles()
		{
			using var uow = new EFRepositoryUnitOfWork();

			return await uow.VehicleRepo.GetAllVehiclesAsync();
		}

		public async Task<IEnumerable<Expense>> GetMostRecentExpensesByVehicle(Guid vehicleId, int expenseType, DateTime filterDate, bool isDeleted = false)
		{
			using var uow = new EFRepositoryUnitOfWork();

			return uow.ExpenseRepo.FindBy(r => r.VehicleId.Equals(vehicleId) && r.ExpenseType.Equals(expenseType) && r.Date.Value.Year.Equals(filterDate.Year)
											   && r.Date.Value.Month.Equals(filterDate.Month) && r.IsDeleted.Equals(isDeleted)).OrderByDescending(o => o.Date).ToList();
		}

		public async Task<IEnumerable<Maintenance>> GetUpcomingMaintenances(Guid vehicleId, DateTime filterDate)
		{
			using var uow = new EFRepositoryUnitOfWork();

			return uow.MaintenanceRepo.FindBy(r => r.VehicleId.Equals(vehicleId) && r.Date.Date >= filterDate.Date).OrderBy(o => o.Date).ToList();
		}
	}
}
