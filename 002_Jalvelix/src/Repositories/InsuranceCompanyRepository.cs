/*
 * Stores and reads insurance companies through the EF Core context it shares with its base class,
 * and uses an IsDeleted flag that the list queries filter on. Inserts give the company a new Guid
 * when its Id is empty and stamp a round-trip UTC LastUpdatedDate. Inserts and Update only queue
 * changes, so a later SaveChangesAsync must persist them. AddOrUpdateInsuranceCompanyAsync looks
 * up each company by Id to choose between Update and Insert, saves once, and wraps the input list
 * as InsuranceCompanyItem rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.Repositories
{
    public class InsuranceCompanyRepository : EntityRepositoryBase<InsuranceCompany, DatabaseContext>, IInsuranceCompanyRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InsuranceCompanyRepository(DatabaseContext context) : base(context)
        {
        }

        DatabaseContext Context => _Context;

        public async Task AddInsuranceCompanyAsync(InsuranceCompany insuranceCompany)
        {
            await Insert(insuranceCompany);
        }

        public async Task<IEnumerable<InsuranceCompany>> GetInsuranceCompaniesAsync(bool isDeleted = false)
        {
            // Matches IsDeleted exactly, so passing true returns only deleted companies and never
            // both kinds; List sorts them by Name.
            List<InsuranceCompany> result = await List(i => i.IsDeleted == isDeleted);

            return result;
        }

        public async Task<List<InsuranceCompanyItem>> ListInsuranceCompanyListViewItems(List<InsuranceCompany> insuranceCompanies)
        {
            var items = new List<InsuranceCompanyItem>();
            // Wraps each company one-to-one without touching the database, so an empty input
            // yields an empty list.
            foreach (InsuranceCompany company in insuranceCompanies)
            {
                var item = new InsuranceCompanyItem
                {
                    InsuranceCompany = company,
                };

                items.Add(item);
            }

            return items;
        }
        
        public async Task<InsuranceCompany> GetInsuranceCompanyByIdAsync(Guid id)
        {
            return await Retrieve(id);
        }
        
        public async Task<int> DeleteInsuranceCompany(Guid id)
        {
            // Delete only sets IsDeleted on the tracked company, and this save writes it; an
            // unknown id changes nothing, so the count is 0 unless other changes are pending.
            await Delete(id);
            return await Context.SaveChangesAsync();
        }
        
        public void UpdateInsuranceCompany(InsuranceCompany insuranceCompany)
        {
            Update(insuranceCompany);
        }

        public async Task<int> UpdateInsuranceCompanyAsync(InsuranceCompany insuranceCompany)
        {
            // Attach then Update marks every property as modified, so the save writes the whole
            // row, including columns whose values did not change.
            Context.Attach(insuranceCompany);
            
            EntityEntry<InsuranceCompany> entry = Context.Update(insuranceCompany);

            int result = await Context.SaveChangesAsync();
            
            return result;
        }

        #region IInsuranceCompanyRepository

        /// <summary>
        /// Marks the company deleted: the list leaves it out.
        /// </summary>
        public Task<int> DeleteInsuranceCompanyAsync(InsuranceCompany insuranceCompany)
        {
            return DeleteInsuranceCompany(insuranceCompany.Id);
        }

        public async Task<int> DeleteAllInsuranceCompaniesAsync()
        {
            // Only companies not yet deleted are loaded and flagged; the save's count is the
            // number of rows changed, e.g. three live companies give 3.
            foreach (var insuranceCompany in await List(i => !i.IsDeleted))
                insuranceCompany.IsDeleted = true;

            return await Context.SaveChangesAsync();
        }

        /// <summary>
        /// Adds the companies that are new and updates the others, by Id (as iCloud hands them over).
        /// </summary>
        public async Task<List<InsuranceCompanyItem>> AddOrUpdateInsuranceCompanyAsync(List<InsuranceCompany> insuranceCompanies)
        {
            foreach (var insuranceCompany in insuranceCompanies)
            {
                // Each Id costs its own query before the single save below; Update needs a stored
                // row because it copies values onto the tracked instance that Find returns.
                if (await Context.InsuranceCompanies.AnyAsync(i => i.Id == insuranceCompany.Id))
                    UpdateInsuranceCompany(insuranceCompany);
                else
                    await AddInsuranceCompanyAsync(insuranceCompany);
            }

            await Context.SaveChangesAsync();

            // The items describe the input objects, not rows read back after the save.
            return await ListInsuranceCompanyListViewItems(insuranceCompanies);
        }

        public async Task<int> PurgeInsuranceCompanyAsync(Guid id)
        {
            var insuranceCompany = await Retrieve(id);
            // An unknown id returns 0 before the base DeleteAsync is reached.
            if (insuranceCompany == null)
                return 0;

            return await DeleteAsync(insuranceCompany);
        }

        /// <summary>
        /// The vehicle insurances that name the company, one record each.
        /// </summary>
        public async Task<IEnumerable<RelatedRecord>> GetInsuranceCompanyRelatedRecordsAsync(Guid id)
        {
            var vehicleInsurances = await Context.VehicleInsurances.Where(v => v.InsuranceCompanyId == id).ToListAsync();

            // Each matching insurance yields its own entry with Count 1, so two policies give two
            // entries rather than one with Count 2; no match gives an empty list.
            return vehicleInsurances.Select(v => new RelatedRecord { Name = nameof(VehicleInsurance), Count = 1 }).ToList();
        }

        /// <summary>
        /// Takes the company's values over onto the one the context holds; the unit of work saves them.
        /// </summary>
        public override void Update(InsuranceCompany item)
        {
            // Setting the timestamp before SetValues puts it among the values copied onto the
            // tracked entity.
            item.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            // The company must already exist; SetValues copies matching scalar properties onto the
            // tracked instance, so only the columns whose values differ are marked modified.
            Context.Entry(Context.InsuranceCompanies.Find(item.Id)).CurrentValues.SetValues(item);
        }

        #endregion

        #region Queries

        async Task Insert(InsuranceCompany insuranceCompany)
        {
            // An Id the caller supplies is kept, so companies that arrive with an id keep it; only
            // Guid.Empty is replaced.
            if (insuranceCompany.Id == Guid.Empty)
                insuranceCompany.Id = Guid.NewGuid();

            insuranceCompany.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            await Context.InsuranceCompanies.AddAsync(insuranceCompany);
        }

        Task<List<InsuranceCompany>> List(Expression<Func<InsuranceCompany, bool>> predicate)
        {
            // Sorting happens inside the query, so every list built here comes back ordered by
            // Name.
            return Context.InsuranceCompanies.Where(predicate).OrderBy(i => i.Name).ToListAsync();
        }

        Task<InsuranceCompany> Retrieve(Guid id)
        {
            return GetSingle(i => i.Id == id);
        }

        /// <summary>
        /// Marks the company deleted; the unit of work saves it.
        /// </summary>
        async Task Delete(Guid id)
        {
            var insuranceCompany = await Retrieve(id);
            if (insuranceCompany != null)
                insuranceCompany.IsDeleted = true;
        }

        #endregion
    }
}
