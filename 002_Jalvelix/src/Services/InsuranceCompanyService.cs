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
	/// Provides a set of methods for managing insurance companies in the application, including retrieval, creation, updating, and deletion of insurance company records.
	/// </summary>
	/// <remarks>The InsuranceCompanyService class serves as the primary interface for working with insurance
	/// company data, coordinating with underlying repositories and cloud services to ensure data consistency and
	/// integrity. All methods are asynchronous and support standard CRUD operations, with additional functionality for
	/// soft deletion, restoration, and retrieval of referencing records. This service is suitable for use in applications
	/// that require comprehensive management of insurance company information, including related vehicles and expenses.</remarks>
	public class InsuranceCompanyService : IInsuranceCompanyService
	{
		public IRepositoryUnitOfWork _UnitOfWork;
		/// <summary>
		/// This field is assigned only by SyncWithCloudAsync and RetrieveCloudAsync, each time from
		/// a fresh GetCloudKit lookup. It stays null until one of them runs on this instance. The
		/// checks in PurgeInsuranceCompanyAsync and RestoreAsync therefore see the result of the
		/// most recent lookup, not a new one.
		/// </summary>
		IInsuranceCompanyCloudKit _InsuranceCompanyCloudKit;

		/// <summary>
		/// Initializes a new instance of the InsuranceCompanyService class with the specified unit of work.
		/// </summary>
		/// <param name="unitOfWork">The unit of work used to coordinate data operations for insurance companies. Cannot be null.</param>
		public InsuranceCompanyService(IRepositoryUnitOfWork unitOfWork)
		{
			_UnitOfWork = unitOfWork;
		}

		/// <summary>
		/// Permanently deletes the specified insurance company and all associated data from the system. This operation
		/// cannot be undone.
		/// </summary>
		/// <remarks>This method executes hard delete operations that cannot be reversed. No records are
		/// retained after execution. It is the responsibility of the caller to ensure that deletion does not leave any
		/// referential integrity issues or affect data consistency in other modules that reference the insurance
		/// company.</remarks>
		/// <param name="id">The unique identifier of the insurance company to be deleted. Must correspond to an existing insurance
		/// company in the system.</param>
		/// <returns>The number of insurance company records that were permanently deleted as a result of the operation. Returns 0
		/// if no matching records were found.</returns>
		public async Task<int> PurgeInsuranceCompanyAsync(Guid id)
		{
			var count = await _UnitOfWork.InsuranceCompanyRepository.PurgeInsuranceCompanyAsync(id);
			// The extra save runs only when an earlier sync on this instance found a cloud kit and
			// the purge removed at least one record. With a count of 0, nothing further is
			// written.
			if (_InsuranceCompanyCloudKit != null && count > 0)
				await _UnitOfWork.SaveChangesAsync();
			return count;
		}

		/// <summary>
		/// Retrieves an insurance company by its unique identifier, optionally including deleted records.
		/// </summary>
		/// <param name="id">The unique identifier of the insurance company to retrieve. Must correspond to an existing insurance company.</param>
		/// <param name="isDeleted">Specifies whether deleted insurance company records are included in the search. Set to <see
		/// langword="true"/> to include deleted records; otherwise, <see langword="false"/> to exclude them.</param>
		/// <returns>The insurance company with the specified identifier if found; otherwise, <see langword="null"/>.</returns>
		public async Task<InsuranceCompany> GetInsuranceCompanyByIdAsync(Guid id)
		{
			var result = await _UnitOfWork.InsuranceCompanyRepository.GetInsuranceCompanyByIdAsync(id);
			return result;
		}
		/// <summary>
		/// Retrieves all insurance company records that match the specified deletion status.
		/// </summary>
		/// <param name="isDeleted">Specifies whether deleted insurance company records are included in the results. Set to <see
		/// langword="true"/> to include only deleted records; otherwise, <see langword="false"/> to include only active
		/// records.</param>
		/// <returns>A task that represents the asynchronous operation. The task result contains an enumerable collection of
		/// insurance company records matching the specified criteria. The collection will be empty if no records are found.</returns>
		public async Task<IEnumerable<InsuranceCompany>> GetInsuranceCompaniesAsync(bool isDeleted = false)
		{
			return await _UnitOfWork.InsuranceCompanyRepository.GetInsuranceCompaniesAsync(isDeleted);
		}

		/// <summary>
		/// Asynchronously creates a new insurance company record in the system.
		/// </summary>
		/// <param name="insuranceCompany">The insurance company entity to create. Cannot be null or contain invalid data.</param>
		/// <returns>The number of records created. Returns 1 if the insurance company was successfully created; otherwise, 0.
		/// </returns>
		public async Task<int> AddInsuranceCompanyAsync(InsuranceCompany insuranceCompany)
		{
			await _UnitOfWork.InsuranceCompanyRepository.AddInsuranceCompanyAsync(insuranceCompany);
			// The local save comes before the cloud sync, so the cloud is written only after
			// SaveChangesAsync returns. The returned count comes from this save alone; the save
			// inside SyncWithCloudAsync is not added to it.
			int count = await _UnitOfWork.SaveChangesAsync();
			await SyncWithCloudAsync(insuranceCompany, TransactionType.Add);
			return count;
		}

		/// <summary>
		/// Updates an existing <see cref="InsuranceCompany"/> record in the database with the specified changes.
		/// </summary>
		/// <remarks>This method does not throw an exception if the record does not exist; it returns 0 to
		/// indicate that no records were updated. The operation is asynchronous and should be awaited to ensure that
		/// changes are committed.</remarks>
		/// <param name="insuranceCompany">The <see cref="InsuranceCompany"/> entity containing updated values. Cannot be null and must have a valid
		/// identifier corresponding to an existing record.</param>
		/// <returns>The number of records updated. Returns 0 if no matching record is found; otherwise, returns 1.</returns>
		public async Task<int> UpdateInsuranceCompanyAsync(InsuranceCompany insuranceCompany)
		{
			_UnitOfWork.InsuranceCompanyRepository.UpdateInsuranceCompany(insuranceCompany);
			// As in AddInsuranceCompanyAsync, the local save precedes the cloud sync, and only
			// this save's count is returned.
			int count = await _UnitOfWork.SaveChangesAsync();
			await SyncWithCloudAsync(insuranceCompany, TransactionType.Update);
			return count;
		}

		/// <summary>
		/// Deletes the insurance company with the specified unique identifier.
		/// </summary>
		/// <remarks>This method only deletes the insurance company itself and not any related entities
		/// automatically. If related vehicles or expenses exist, they must be handled separately to maintain data
		/// integrity.</remarks>
		/// <param name="id">The unique identifier of the insurance company to delete. Must correspond to an existing insurance company in
		/// the system.</param>
		/// <returns>The number of insurance company records deleted by the operation. Returns 1 if the insurance company was
		/// successfully deleted; otherwise, 0.</returns>
		public async Task<int> DeleteAsync(Guid id)
		{
			// Only the Id is set on the entity passed to the repository, so no other field can
			// influence the delete.
			int count = await _UnitOfWork.InsuranceCompanyRepository.DeleteInsuranceCompanyAsync(new InsuranceCompany { Id = id });
			// The record is read back after the repository delete, so the cloud receives its state
			// as it stands after that call. The sync is sent as an update, not as a delete.
			await SyncWithCloudAsync(_UnitOfWork.InsuranceCompanyRepository.GetInsuranceCompanyByIdAsync(id).Result, TransactionType.Update);
			return count;
		}

		/// <summary>
		/// Restores a previously deleted insurance company to an active state based on its unique identifier.
		/// </summary>
		/// <remarks>After restoration, the insurance company record will be marked as active and included in
		/// subsequent queries. No action is taken if an insurance company with the specified identifier cannot be
		/// found.</remarks>
		/// <param name="id">The unique identifier of the insurance company to restore.</param>
		/// <returns>The number of insurance company records restored. Returns 1 if the restoration succeeds, or 0 if the insurance
		/// company could not be found.</returns>
		public async Task<int> RestoreAsync(Guid id)
		{
			var insuranceCompany = await GetInsuranceCompanyByIdAsync(id);
			// Only IsDeleted is cleared. All other fields go back unchanged through
			// UpdateInsuranceCompanyAsync, which itself saves locally and syncs to the cloud.
			insuranceCompany.IsDeleted = false;
			var count = await UpdateInsuranceCompanyAsync(insuranceCompany);
			// UpdateInsuranceCompanyAsync has just refreshed the cloud kit field through
			// SyncWithCloudAsync, so this check reflects the current lookup. The count returned is
			// the one from the update, not from this save.
			if (_InsuranceCompanyCloudKit != null && count > 0)
				await _UnitOfWork.SaveChangesAsync();
			return count;
		}

		/// <summary>
		/// Retrieves a collection of vehicles and expenses that reference the specified insurance company.
		/// </summary>
		/// <remarks>The returned collection aggregates related vehicles and expenses, providing a consolidated
		/// view of all entities associated with the insurance company. This method is useful for auditing,
		/// reporting, and determining the impact of changes to the insurance company record.
		/// Hard Delete considerations must account for all records returned here.
		/// </remarks>
		/// <param name="id">The unique identifier of the insurance company for which related records are to be retrieved.</param>
		/// <returns>An asynchronous task that returns an enumerable collection of RelatedRecord objects representing the vehicles
		/// and expenses linked to the specified insurance company. The collection is empty if no related records are
		/// found.</returns>
		public async Task<IEnumerable<RelatedRecord>> GetInsuranceCompanyRelatedRecordsAsync(Guid id)
		{
			var relatedRecords = new List<RelatedRecord>();
			var vehicles = await _UnitOfWork.InsuranceCompanyRepository.GetInsuranceCompanyRelatedRecordsAsync(id);
			// A null result from the repository is treated as no related records, so callers
			// always get a list, possibly empty.
			if (vehicles != null)
				foreach (var v in vehicles)
					relatedRecords.Add(v);
			return relatedRecords;
		}

		/// <summary>
		/// Marks the insurance company deleted.
		/// </summary>
		public Task<int> DeleteInsuranceCompanyAsync(InsuranceCompany insuranceCompany)
		{
			// Only the Id of the given entity is used. Because the call goes through DeleteAsync,
			// the cloud sync happens here too.
			return DeleteAsync(insuranceCompany.Id);
		}

		/// <summary>
		/// Marks every insurance company deleted.
		/// </summary>
		public Task<int> DeleteAllInsuranceCompaniesAsync()
		{
			// This goes straight to the repository. No save and no cloud sync are performed here,
			// and the count is the repository's own.
			return _UnitOfWork.InsuranceCompanyRepository.DeleteAllInsuranceCompaniesAsync();
		}
		#region CloudKit

		/// <summary>
		/// Retrieves the cloud kit for managing insurance company data.
		/// </summary>
		/// <param name="id">The unique identifier of the insurance company.</param>
		/// <returns>The insurance company cloud kit.</returns>
		private async Task RetrieveCloudAsync(Guid id)
		{
			_InsuranceCompanyCloudKit = _UnitOfWork.GetCloudKit<IInsuranceCompanyCloudKit>();

			if (_InsuranceCompanyCloudKit != null)
			{
				// All cloud records are fetched and then filtered here by Id. The resulting list
				// is empty when the cloud holds no such record, and it is passed to
				// AddOrUpdateInsuranceCompanyAsync either way.
				var insuranceCompany = (await _InsuranceCompanyCloudKit.GetInsuranceCompanyRecords()).Where(i => i.Id == id).ToList();
				await _UnitOfWork.InsuranceCompanyRepository.AddOrUpdateInsuranceCompanyAsync(insuranceCompany);
				await _UnitOfWork.SaveChangesAsync();

			}
		}

		/// <summary>
		/// Synchronizes the specified insurance company entity with the cloud service according to the given transaction
		/// type.
		/// </summary>
		/// <remarks>If cloud synchronization is not available, the method returns
		/// immediately without performing any action.</remarks>
		/// <param name="insuranceCompany">The insurance company entity to synchronize. Must not be null.</param>
		/// <param name="transactionType">The type of transaction to perform during synchronization. Must be a valid <see cref="TransactionType"/>
		/// value.</param>
		private async Task SyncWithCloudAsync(InsuranceCompany insuranceCompany, TransactionType transactionType)
		{
			// The cloud kit is looked up again on every sync, so its availability can change
			// between calls. When it is absent, neither the cloud save nor the second local save
			// happens.
			_InsuranceCompanyCloudKit = _UnitOfWork.GetCloudKit<IInsuranceCompanyCloudKit>();
			if (_InsuranceCompanyCloudKit != null)
			{
				await _InsuranceCompanyCloudKit.SaveInsuranceCompany(new InsuranceCompanyItem { InsuranceCompany = insuranceCompany });
				// A local save follows the cloud save; its count is not returned to callers.
				await _UnitOfWork.SaveChangesAsync();
			}
		}
		#endregion // CloudKit
	}
}
