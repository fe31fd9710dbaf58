/*
 * Reads and writes vehicle insurance records with Entity Framework, using two kinds of delete: a
 * soft delete that sets IsDeleted and a hard delete that removes the row. Most reads skip
 * soft-deleted rows. GetVehicleInsurancesAsync can include them, and it also loads the linked
 * vehicle and insurance company. Add, Update and Delete only stage changes on the shared context,
 * and AddOrUpdateVehicleInsuranceAsync saves its whole batch once at the end. The Id-based deletes
 * and DeleteAllVehicleInsurancesAsync save on their own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;

namespace Jalvelix.Repositories
{
    public class VehicleInsuranceRepository : EntityRepositoryBase<VehicleInsurance, DatabaseContext>, IVehicleInsuranceRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VehicleInsuranceRepository(DatabaseContext context) : base(context)
        {
        }

        DatabaseContext EntityContext => _Context;

        /// <summary>
        /// When isDeleted is true, every row is returned whether deleted or not. When it is false,
        /// the default, only rows whose IsDeleted is false are returned.
        /// </summary>
        public async Task<IEnumerable<VehicleInsurance>> GetVehicleInsurancesAsync(bool isDeleted = false)
        {
            // Don't track the returned instances/records.
            var all = await EntityContext.VehicleInsurances.AsNoTracking().Include(x => x.Vehicle).Include(x => x.InsuranceCompany).Where(x => isDeleted || !x.IsDeleted).ToListAsync();

            return all;
        }

        /// <summary>
        /// Maps only Id, VehicleId, PolicyNumber and Notes from the non-deleted rows. The items'
        /// other fields stay at their defaults.
        /// </summary>
        public async Task<List<VehicleInsuranceItem>> GetVehicleInsuranceItems()
        {
            var vehicleInsurances = await GetAllAsNoTrackingEntities();
            var allItems = new List<VehicleInsuranceItem>();

            foreach (VehicleInsurance vehicleInsurance in vehicleInsurances)
            {
                VehicleInsuranceItem item = new VehicleInsuranceItem();
                item.Id = vehicleInsurance.Id;
                item.VehicleId = vehicleInsurance.VehicleId;
                item.PolicyNumber = vehicleInsurance.PolicyNumber;
                item.Notes = vehicleInsurance.Notes;
                allItems.Add(item);
            }

            return allItems;
        }

        /// <summary>
        /// Only stages the insert. Nothing is written until the context is saved, as
        /// AddOrUpdateVehicleInsuranceAsync does.
        /// </summary>
        public async Task AddVehicleInsuranceAsync(VehicleInsurance vehicleInsurance)
        {
            await this.EntityContext.VehicleInsurances.AddAsync(vehicleInsurance);
        }

        /// <summary>
        /// Removes the row outright and saves. Returns 0 without saving when no record has the Id.
        /// </summary>
        public async Task<int> DeleteVehicleInsurance(Guid id)
        {
            var vehicleInsurance = await GetByVehicleInsuranceId(id);
            if (vehicleInsurance == null)
                return 0;
            this.EntityContext.Remove(vehicleInsurance);
            return await EntityContext.SaveChangesAsync();
        }

        public async Task<List<VehicleInsurance>> GetAllAsNoTrackingEntities()
        {
            var all = await EntityContext.VehicleInsurances.AsNoTracking().Where(x => !x.IsDeleted).ToListAsync();

            return all;
        }

        async Task<VehicleInsurance> GetByVehicleInsuranceId(Guid id)
        {
            return await FirstOrDefault(x => x.Id == id);
        }


        #region IContracts
        /// <summary>
        /// Removes only the one record GetSingle finds for the vehicle. When there is none, nothing
        /// is saved and 0 is returned.
        /// </summary>
        public async Task<int> DeleteByVehicleId(Guid vehicleId)
        {
            if (Delete(await FirstOrDefault(x => x.VehicleId == vehicleId)))
                return await EntityContext.SaveChangesAsync();
            else
                return 0;
        }

        public async Task<VehicleInsurance> GetByVehicleID(Guid id)
        {
            return await FirstOrDefault(x => x.VehicleId == id);
        }

        public void UpdateVehicleInsurance(VehicleInsurance insuranceCompany)
        {
            Update(insuranceCompany);
        }
        #endregion

        #region IVehicleInsuranceRepository

        public Task<VehicleInsurance> GetVehicleInsuranceByIdAsync(Guid id)
        {
            return GetByVehicleInsuranceId(id);
        }

        /// <summary>
        /// Marks the vehicle insurance deleted: the list leaves it out.
        /// </summary>
        public Task<int> DeleteVehicleInsuranceAsync(VehicleInsurance vehicleInsurance)
        {
            return DeleteSoft(vehicleInsurance.Id);
        }

        public async Task<int> DeleteAllVehicleInsurancesAsync()
        {
            // The query is tracked, so the flag changes get written. With three active records the
            // save returns 3, and rows that are already deleted are not touched.
            foreach (var vehicleInsurance in await EntityContext.VehicleInsurances.Where(x => !x.IsDeleted).ToListAsync())
                vehicleInsurance.IsDeleted = true;

            return await EntityContext.SaveChangesAsync();
        }

        /// <summary>
        /// Adds the vehicle insurances that are new and updates the others, by Id (as iCloud hands them over).
        /// </summary>
        public async Task<List<VehicleInsuranceItem>> AddOrUpdateVehicleInsuranceAsync(List<VehicleInsurance> vehicleInsurances)
        {
            foreach (var vehicleInsurance in vehicleInsurances)
            {
                // AnyAsync checks all rows, including soft-deleted ones. A record deleted earlier
                // therefore counts as existing and is updated, taking its IsDeleted value from the
                // incoming copy.
                if (await EntityContext.VehicleInsurances.AnyAsync(x => x.Id == vehicleInsurance.Id))
                    UpdateVehicleInsurance(vehicleInsurance);
                else
                    await AddVehicleInsuranceAsync(vehicleInsurance);
            }

            await EntityContext.SaveChangesAsync();

            // The returned items wrap the passed instances, not rows read back after the save.
            return vehicleInsurances.Select(x => new VehicleInsuranceItem { VehicleInsurance = x }).ToList();
        }

        public Task<int> PurgeVehicleInsuranceAsync(Guid id)
        {
            return DeleteVehicleInsurance(id);
        }

        /// <summary>
        /// Takes the vehicle insurance's values over onto the one the context holds; the unit of work saves them.
        /// </summary>
        public override void Update(VehicleInsurance item)
        {
            // Stamps LastUpdatedDate with the UTC time in round-trip "o" format before the copy,
            // so the stamp is stored too. Find returns the tracked instance or loads it, and
            // SetValues copies the item's values onto it. A record with item.Id must therefore
            // exist, and nothing is saved here.
            item.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            EntityContext.Entry(EntityContext.VehicleInsurances.Find(item.Id)).CurrentValues.SetValues(item);
        }

        #endregion

        #region Queries

        Task<VehicleInsurance> FirstOrDefault(Expression<Func<VehicleInsurance, bool>> predicate)
        {
            return GetSingle(predicate);
        }

        /// <summary>
        /// Removes the vehicle insurance, where there is one; the caller saves.
        /// </summary>
        bool Delete(VehicleInsurance vehicleInsurance)
        {
            // Null means there is nothing to remove. The false return tells DeleteByVehicleId to
            // skip the save.
            if (vehicleInsurance == null)
                return false;

            EntityContext.Remove(vehicleInsurance);
            return true;
        }

        #endregion
    }
}
