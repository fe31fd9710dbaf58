using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class InsuranceCompanyAgent : AgentBase, IInsuranceCompanyAgent
    {
        public InsuranceCompanyAgent()
        {
        }

        public async Task<int> InsertAsync(InsuranceCompany vehicle)
        {
            int rows;
            using EFRepositoryUnitOfWork tractor = new();
            rows = await tractor.InsuranceCompanies.InsertAsync(vehicle);
            rows += await tractor.SaveAsync();

            return rows;
        }

        public async Task<int> UpdateAsync(InsuranceCompany insuranceCompany)
        {
            int rows;
            using EFRepositoryUnitOfWork tractor = new();
            rows = await tractor.InsuranceCompanies.UpdateAsync(insuranceCompany);
            rows += await tractor.SaveAsync();

            return rows;
        }

        public async Task<int> DeleteAsync(InsuranceCompany insuranceCompany)
        {
            int rows;
            using EFRepositoryUnitOfWork tractor = new();
            rows = await tractor.InsuranceCompanies.DeleteAsync(insuranceCompany);
            rows += await tractor.SaveAsync();

            return rows;
        }

        public async Task<IEnumerable<InsuranceCompany>> GetAllAsync(bool isDeleted = false)
        {
            IEnumerable<InsuranceCompany> companies;
            using EFRepositoryUnitOfWork tractor = new();
            companies = await tractor.InsuranceCompanies.GetAllAsync(isDeleted);

            return companies;
        }

        public async Task<InsuranceCompany> GetAsync(Guid id)
        {
            InsuranceCompany insuranceCompany;
            using EFRepositoryUnitOfWork tractor = new();
            insuranceCompany = await tractor.InsuranceCompanies.GetAsync(id);

            return insuranceCompany;
        }

        public async Task<IEnumerable<RelatedRecord>> GetRelatedRecords(Guid id)
        {
            IEnumerable<RelatedRecord> relatedRecords;
            using EFRepositoryUnitOfWork tractor = new();
            relatedRecords = await tractor.InsuranceCompanies.GetRelatedRecords(id);

            return relatedRecords;
        }

        public async Task<int> DeactivateAsync(Guid id)
        {
            int rows;
            using EFRepositoryUnitOfWork tractor = new();
            rows = await tractor.InsuranceCompanies.DeactivateAsync(id);
            rows += await tractor.SaveAsync();

            return rows;
        }
    }
}
