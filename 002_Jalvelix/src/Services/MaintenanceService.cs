using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;

namespace Jalvelix.Services
{
	/// <summary>
	/// Provides a set of methods for managing maintenance records within a unit of work context, including creation,
	/// retrieval, updating, deletion, supporting document management, recurring maintenance creation, and cloud
	/// synchronization.
	/// </summary>
	/// <remarks>MaintenanceService encapsulates the business logic for handling maintenance data. All methods are
	/// asynchronous. This service is suitable for use in line-of-business applications that require robust
	/// maintenance tracking, reporting, and document handling.</remarks>
	public class MaintenanceService : IMaintenanceService
	{
		public IRepositoryUnitOfWork _UnitOfWork;
		IMaintenanceCloudKit _MaintenanceCloudKit;
		IExpenseCloudKit _ExpenseCloudKit;

		/// <summary>
		/// Initializes a new instance of the MaintenanceService class with the specified unit of work.
		/// </summary>
		/// <param name="unitOfWork">The unit of work used to coordinate data operations for maintenance. Cannot be null.</param>
		public MaintenanceService(IRepositoryUnitOfWork unitOfWork)
		{
			_UnitOfWork = unitOfWork;
		}

		/// <summary>
		/// Asynchronously creates a new maintenance record with the specified supporting documents.
		/// </summary>
		/// <param name="maintenance">The maintenance entity to create. Cannot be null and must contain valid maintenance data.</param>
		/// <param name="supportingDocumentsIds">A list of unique identifiers for supporting documents to attach to the maintenance record. Cannot be null;
		/// may be empty if no supporting documents are required.</param>
		/// <returns>The number of maintenance records created as a result of the operation. Returns 1 if the maintenance record is
		/// successfully created; otherwise, returns 0.</returns>
		public async Task<int> AddMaintenanceAsync(Maintenance maintenance, List<Guid> supportingDocumentsIds)
		{
			maintenance.Expense = maintenance.Expense ?? new Expense
			{
				Id = Guid.NewGuid(),
				Amount = maintenance.Amount,
				Description = Resources.AppResources.MaintenanceExpenseSystemGenerated,
				CreatedDate = maintenance.ServiceDate,
				ExpenseType = (int)ExpenseType.Maintenance,
				VehicleId = maintenance.VehicleId,
				IsSystemGenerated = true,
				LastUpdatedDate = DateTime.UtcNow.ToString("o"),
			};
			await _UnitOfWork.MaintenanceRepository.AddMaintenanceAsync(maintenance);
			foreach (var supportingDocumentId in supportingDocumentsIds ?? new List<Guid>())
				await _UnitOfWork.SupportingDocumentRepository.AssociateSupportingDocumentWithMaintenanceAsync(maintenance.Id, supportingDocumentId);
			int count = await _UnitOfWork.Commit();
			return count;
		}

		/// <summary>
		/// Deletes all maintenance records from the database asynchronously.
		/// </summary>
		public async Task<int> DeleteAllMaintenancesAsync()
		{
			await _UnitOfWork.MaintenanceRepository.DeleteAllMaintenancesAsync();
			return await _UnitOfWork.Commit();
		}

		/// <summary>
		/// Asynchronously updates the specified maintenance record and its supporting documents in the data store.
		/// </summary>
		/// <param name="maintenance">The maintenance entity to update. Must not be null and should contain all properties required for the update.</param>
		/// <param name="supportingDocumentsIds">A list of unique identifiers for supporting documents to associate with the maintenance record. Any previously
		/// associated documents not included in this list may be removed or replaced. Cannot be null; may be empty if no
		/// supporting documents are to be linked.</param>
		/// <returns>The number of records updated. Returns 1 if the operation is successful; otherwise, returns 0.</returns>
		public async Task<int> UpdateMaintenanceAsync(Maintenance maintenance)
		{
			var expense = await _UnitOfWork.ExpenseRepository.GetExpenseByIdAsync(maintenance.ExpenseId);
			if (expense != null)
				expense.Amount = maintenance.Amount;
			_UnitOfWork.MaintenanceRepository.UpdateMaintenance(maintenance);
			int count = await _UnitOfWork.Commit();
			return count;
		}

		/// <summary>
		/// Retrieves the maintenance record with the specified unique identifier, optionally including related supporting
		/// documents.
		/// </summary>
		/// <param name="id">The unique identifier of the maintenance record to retrieve. Must correspond to an existing maintenance entry.</param>
		/// <param name="isDeleted">Specifies whether deleted records are included in the search. Set to <see langword="true"/> to include
		/// records marked as deleted; otherwise, only active records are returned.</param>
		/// <param name="forCloudKit">Indicates whether the returned maintenance record should be formatted for compatibility with CloudKit
		/// operations.</param>
		/// <returns>An asynchronous task that, when awaited, returns the maintenance record with the specified ID if found;
		/// otherwise, returns null.</returns>
		public async Task<Maintenance> GetMaintenanceByIdAsync(Guid id)
		{
			var retVal = await _UnitOfWork.MaintenanceRepository.GetMaintenanceByIdAsync(id);
			return retVal;
		}

		/// <summary>
		/// Retrieves a collection of maintenance records associated with the specified vehicle.
		/// Will include soft deleted records.
		/// </summary>
		/// <param name="vehicleId">The unique identifier of the vehicle for which to retrieve maintenance records.</param>
		/// <returns>A collection of Maintenance objects representing the maintenance history for the specified vehicle. The
		/// collection will be empty if no maintenance records are found.</returns>
		public async Task<IEnumerable<Maintenance>> RetrieveAsync(Guid vehicleId)
		{
			return (await GetMaintenancesAsync(vehicleId, false)).Concat(await GetMaintenancesAsync(vehicleId, true));
		}

		/// <summary>
		/// Retrieves a collection of maintenance records based on the specified specification.
		/// </summary>
		/// <param name="specification">The specification used to filter maintenance records. Cannot be null.</param>
		/// <returns>A task that represents the asynchronous operation. The task result contains an enumerable collection of
		/// maintenance records that match the specified criteria. The collection is empty if no records match.</returns>
		public async Task<IEnumerable<Maintenance>> GetMaintenancesAsync(ISpecification<Maintenance> specification)
		{
			return await _UnitOfWork.MaintenanceRepository.GetMaintenancesAsync(specification);
		}

		/// <summary>
		/// Retrieves a collection of maintenance records for a specific vehicle.
		/// </summary>
		/// <param name="vehicleId">The unique identifier of the vehicle for which to retrieve the maintenance records. Must correspond to an
		/// existing vehicle.</param>
		/// <param name="isDeleted">true to include maintenance records that are marked as deleted; otherwise, false to include only active
		/// records.</param>
		/// <returns>The task result contains an enumerable collection of maintenance records for the specified vehicle, filtered
		/// by the deletion status. The collection will be empty if no records match the criteria.</returns>
		public async Task<IEnumerable<Maintenance>> GetMaintenancesAsync(Guid vehicleId, bool isDeleted = false)
		{
			return await _UnitOfWork.MaintenanceRepository.GetMaintenancesAsync(vehicleId, isDeleted);
		}


		/// <summary>
		/// Asynchronously retrieves a collection of maintenance records for the specified vehicle that were performed on or
		/// after the given filter date.
		/// </summary>
		/// <param name="vehicleId">The unique identifier of the vehicle for which to retrieve maintenance records.</param>
		/// <param name="filterDate">The minimum maintenance date to include in the results. Only records with a maintenance date equal to or later
		/// than this value are returned.</param>
		/// <param name="isDeleted">Indicates whether to include maintenance records that have been marked as deleted. Set to <see langword="true"/>
		/// to include deleted records; otherwise, <see langword="false"/> to include only active records.</param>
		/// <returns>A task that represents the asynchronous operation. The task result contains an enumerable collection of
		/// maintenance records that match the specified criteria. The collection will be empty if no records match.
		/// </returns>
		public async Task<IEnumerable<Maintenance>> GetMaintenancesAsync(Guid vehicleId, DateTime filterDate, bool isDeleted = false)
		{
			return await _UnitOfWork.MaintenanceRepository.GetMaintenancesAsync(vehicleId, filterDate, isDeleted);
		}

		/// <summary>
		/// Asynchronously retrieves a collection of maintenance records that match the specified deletion status.
		/// </summary>
		/// <param name="isDeleted">Specifies whether to retrieve deleted maintenance records. Set to <see langword="true"/> to include only
		/// records marked as deleted; otherwise, <see langword="false"/> to include only active records.</param>
		/// <returns>A task that represents the asynchronous operation. The task result contains an <see
		/// cref="IEnumerable{Maintenance}"/> collection of maintenance records that match the specified deletion status. The
		/// collection will be empty if no records are found.</returns>
		public async Task<IEnumerable<Maintenance>> GetMaintenancesAsync(bool isDeleted = false)
		{
			return await _UnitOfWork.MaintenanceRepository.GetMaintenancesAsync(isDeleted);
		}

		/// <summary>
		/// Asynchronously retrieves all maintenance records.
		/// </summary>
		public async Task<IEnumerable<Maintenance>> RetrieveAllAsync()
		{
			return (await GetMaintenancesAsync(false)).Concat(await GetMaintenancesAsync(true));
		}

		/// <summary>
		/// Asynchronously marks a maintenance record as deleted based on the specified identifier.
		/// </summary>
		/// <remarks>If the specified identifier does not correspond to an existing maintenance record, no
		/// action is taken and the method returns 0.</remarks>
		/// <param name="id">The unique identifier of the maintenance record to be soft-deleted. Must correspond to an existing maintenance
		/// entry.</param>
		/// <returns>The number of records affected by the operation. Returns 1 if the record was successfully marked as deleted;
		/// otherwise, returns 0 if no matching record was found or no changes were made.</returns>
		public async Task<int> DeleteMaintenanceAsync(Maintenance maintenance)
		{
			var count = await _UnitOfWork.MaintenanceRepository.DeleteMaintenanceAsync(maintenance);
			return count;
		}

		/// <summary>
		/// Restores a previously deleted maintenance record to an active state based on its unique identifier.
		/// </summary>
		/// <remarks>After a successful restoration, the maintenance record will be included in standard
		/// queries unless otherwise filtered. This method does not create new records or alter unrelated maintenance
		/// entities.</remarks>
		/// <param name="id">The unique identifier of the maintenance record to restore. Must correspond to an existing maintenance entry.</param>
		/// <returns>An asynchronous task that returns the number of maintenance records restored. Typically returns 1 if the
		/// record was successfully restored; otherwise, returns 0 if no matching record was found.</returns>
		public async Task<int> RestoreAsync(Guid id)
		{
			var maintenance = await _UnitOfWork.MaintenanceRepository.GetMaintenanceByIdAsync(id);
			if (maintenance == null)
				return 0;
			maintenance.IsDeleted = false;
			return await _UnitOfWork.Commit();
		}
		/// <summary>
		/// Permanently deletes the maintenance record with the specified unique identifier from the system.
		/// </summary>
		/// <remarks>Once deleted, the maintenance record cannot be recovered. Use this method only when you
		/// are certain that the record should be removed permanently and cannot be retained for auditing or historical
		/// purposes.</remarks>
		/// <param name="id">The unique identifier of the maintenance record to delete. Must correspond to an existing maintenance entry.</param>
		/// <returns>The number of records deleted by the operation. Returns 1 if the maintenance record was successfully deleted;
		/// otherwise, returns 0 if no matching record was found.</returns>
		public async Task<int> PurgeMaintenanceAsync(Guid id, Guid expenseId)
		{
			var count = await _UnitOfWork.MaintenanceRepository.PurgeMaintenanceAsync(id);
			if (_MaintenanceCloudKit != null && count > 0)
				await _UnitOfWork.SaveChangesAsync();
			return count;
		}

		/// <summary>
		/// Updates the supporting documents associated with a specific maintenance record asynchronously.
		/// </summary>
		/// <param name="id">The unique identifier of the maintenance record to update.</param>
		/// <param name="supportingDocumentsIds">The list of unique identifiers for the supporting documents to associate with the maintenance record. Cannot be null;
		/// pass an empty list to remove all associations.</param>
		/// <returns>The number of supporting documents successfully updated for the specified maintenance record.</returns>
		public async Task<int> UpdateSupportingDocumentsAsync(Guid id, List<Guid> supportingDocumentsIds)
		{
			foreach (var supportingDocument in await _UnitOfWork.SupportingDocumentRepository.GetSupportingDocumentsByMaintenanceIdAsync(id))
				if (!supportingDocumentsIds.Contains(supportingDocument.Id))
					supportingDocument.MaintenanceId = null;
			foreach (var supportingDocumentId in supportingDocumentsIds)
				await _UnitOfWork.SupportingDocumentRepository.AssociateSupportingDocumentWithMaintenanceAsync(id, supportingDocumentId);
			return await _UnitOfWork.Commit();
		}

		/// <summary>
		/// Asynchronously creates new maintenance records based on a recurring maintenance task, associating the specified
		/// supporting documents if provided.
		/// </summary>
		/// <param name="id">The unique identifier of the recurring maintenance task to use as a template for the new maintenance records.</param>
		/// <param name="supportingDocumentsIds">A list of unique identifiers for supporting documents to associate with the created maintenance records. May be
		/// null or empty if no supporting documents are to be associated.</param>
		/// <param name="date">The date on which the new maintenance records should be scheduled.</param>
		/// <returns>The number of maintenance records successfully created as a result of the recurring maintenance action.
		/// Returns 0 if no records were created.</returns>
		public async Task<int> CreateRecurringMaintenanceAsync(Guid id, List<Guid> supportingDocumentsIds, DateTime date)
		{
			var recurring = await _UnitOfWork.MaintenanceRepository.GetMaintenanceByIdAsync(id);
			if (recurring == null)
				return 0;
			return await AddMaintenanceAsync(new Maintenance
			{
				Name = recurring.Name,
				Description = recurring.Description,
				ServiceAdvisor = recurring.ServiceAdvisor,
				ServiceDate = date,
				VehicleId = recurring.VehicleId,
				ShopId = recurring.ShopId,
				Amount = recurring.Amount,
			}, supportingDocumentsIds);
		}

		/// <summary>
		/// One maintenance of each year that the vehicle has maintenances in, the latest year first.
		/// </summary>
		public async Task<IEnumerable<Maintenance>> GetMaintenanceYearsAsync(Guid vehicleId)
		{
			return await _UnitOfWork.MaintenanceRepository.GetMaintenanceYearsAsync(vehicleId);
		}
	}
}
