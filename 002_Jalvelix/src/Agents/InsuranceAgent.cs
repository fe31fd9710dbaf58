/*
 * Manages insurance companies and the vehicle insurances that refer to them, giving each public
 * call its own EFRepositoryUnitOfWork. Write calls run an InsuranceCompanyService or
 * VehicleInsuranceService step and then SaveAsync on that unit of work, returning the summed
 * counts. Read calls only query. chooseForwardingTo and UpdateInsuranceCompanyIds let a caller
 * pick another company and move insurances onto it, and DeleteInsuranceCompanyInfo turns the
 * delete count into a yes/no result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class InsuranceCompanyAgent : AgentBase, IInsuranceCompanyAgent
    {
        public InsuranceCompanyAgent()
        {
        }

        /// <summary>
        /// Returns the service count plus the save count: for example, 1 and 1 give 2.
        /// </summary>
        public async Task<int> AddInsuranceCompanyAsync(InsuranceCompany vehicle)
        {
            int rows;
            using EFRepositoryUnitOfWork uow = new();
            rows = await new InsuranceCompanyService(uow).AddInsuranceCompanyAsync(vehicle);
            rows += await uow.SaveAsync();

            return rows;
        }

        public async Task<int> UpdateInsuranceCompanyAsync(InsuranceCompany insuranceCompany)
        {
            int rows;
            using EFRepositoryUnitOfWork uow = new();
            rows = await new InsuranceCompanyService(uow).UpdateInsuranceCompanyAsync(insuranceCompany);
            rows += await uow.SaveAsync();

            return rows;
        }

        public async Task<int> DeleteInsuranceCompanyAsync(InsuranceCompany insuranceCompany)
        {
            int rows;
            using EFRepositoryUnitOfWork uow = new();
            rows = await new InsuranceCompanyService(uow).DeleteInsuranceCompanyAsync(insuranceCompany);
            rows += await uow.SaveAsync();

            return rows;
        }

        public async Task<IEnumerable<InsuranceCompany>> GetInsuranceCompaniesAsync(bool isDeleted = false)
        {
            IEnumerable<InsuranceCompany> companies;
            using EFRepositoryUnitOfWork uow = new();
            companies = await new InsuranceCompanyService(uow).GetInsuranceCompaniesAsync(isDeleted);

            return companies;
        }

        public async Task<InsuranceCompany> GetInsuranceCompanyByIdAsync(Guid id)
        {
            InsuranceCompany insuranceCompany;
            using EFRepositoryUnitOfWork uow = new();
            insuranceCompany = await new InsuranceCompanyService(uow).GetInsuranceCompanyByIdAsync(id);

            return insuranceCompany;
        }

        public async Task<IEnumerable<RelatedRecord>> GetRelatedRecords(Guid id)
        {
            IEnumerable<RelatedRecord> relatedRecords;
            using EFRepositoryUnitOfWork uow = new();
            relatedRecords = await new InsuranceCompanyService(uow).GetInsuranceCompanyRelatedRecordsAsync(id);

            return relatedRecords;
        }

        /// <summary>
        /// Calls the service's DeleteAsync by key. DeleteInsuranceCompanyAsync passes the entity
        /// instead, and PurgeInsuranceCompanyAsync calls the purge step.
        /// </summary>
        public async Task<int> DeactivateAsync(Guid id)
        {
            int rows;
            using EFRepositoryUnitOfWork uow = new();
            rows = await new InsuranceCompanyService(uow).DeleteAsync(id);
            rows += await uow.SaveAsync();

            return rows;
        }

        public async Task<int> DeleteAllInsuranceCompaniesAsync()
        {
            int rows;
            using EFRepositoryUnitOfWork uow = new();
            rows = await new InsuranceCompanyService(uow).DeleteAllInsuranceCompaniesAsync();
            rows += await uow.SaveAsync();

            return rows;
        }

        public async Task<int> PurgeInsuranceCompanyAsync(Guid id)
        {
            int rows;
            using EFRepositoryUnitOfWork uow = new();
            rows = await new InsuranceCompanyService(uow).PurgeInsuranceCompanyAsync(id);
            rows += await uow.SaveAsync();

            return rows;
        }

        /// <summary>
        /// Delegates to GetRelatedRecords, so both names open one unit of work and give the same
        /// result.
        /// </summary>
        public Task<IEnumerable<RelatedRecord>> GetInsuranceCompanyRelatedRecordsAsync(Guid id)
        {
            return GetRelatedRecords(id);
        }

        /// <summary>
        /// The company that takes over the policies of the one deleted: the first other company of the list,
        /// or none (Guid.Empty) where there is no other.
        /// </summary>
        public async Task<Guid> chooseForwardingTo(Guid id)
        {
            // Uses the default isDeleted value of false, so the candidates are whatever the
            // service returns for that flag. The list order decides which company is picked. For
            // example, [A, B] with id A gives B, while [A] with id A, or an empty list, gives
            // Guid.Empty.
            IEnumerable<InsuranceCompany> companies = await GetInsuranceCompaniesAsync();

            return companies.FirstOrDefault(c => c.Id != id)?.Id ?? Guid.Empty;
        }

        /// <summary>
        /// Points the vehicle insurances of one company at another.
        /// </summary>
        public async Task<int> UpdateInsuranceCompanyIds(Guid forwardingTo, Guid id)
        {
            int rows = 0;
            using EFRepositoryUnitOfWork uow = new();
            var vehicleInsuranceService = new VehicleInsuranceService(uow);
            // Loads vehicle insurances with isDeleted true and filters them by company in memory.
            // Each match is changed and passed to the service one at a time on the same unit of
            // work.
            foreach (var insurance in (await vehicleInsuranceService.GetVehicleInsurancesAsync(true)).Where(i => i.InsuranceCompanyId == id))
            {
                insurance.InsuranceCompanyId = forwardingTo;
                rows += await vehicleInsuranceService.UpdateVehicleInsuranceAsync(insurance);
            }
            // A single save covers all the updates. With two matches each reporting 1 and a save
            // reporting 2, rows is 4. With no match, only the save's count is returned.
            rows += await uow.SaveAsync();

            return rows;
        }

        /// <summary>
        /// Deletes the company of the item; true when it was deleted.
        /// </summary>
        public async Task<bool> DeleteInsuranceCompanyInfo(InsuranceCompanyItem insuranceCompany)
        {
            // Returns true when the summed service and save count is above zero, so a save that
            // alone reports a row also yields true.
            return await DeleteInsuranceCompanyAsync(insuranceCompany.InsuranceCompany) > 0;
        }
    }
}
