using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
        public async Task<IEnumerable<VehicleInsurance>> GetAll(bool isDeleted = false)
        {
            // Don't track the returned instances/records.
            var all = await EntityContext.VehicleInsurance.AsNoTracking().Where(x => isDeleted || x.EntityStatus != EntityStatus.Deleted).ToListAsync();

            return all;
        }

        public async Task<List<VehicleInsuranceItem>> GetVehicleInsuranceItems()
        {
            var vehicleInsurances = await GetAllAsNoTrackingEntities();
            var allItems = new List<VehicleInsuranceItem>();

            foreach (VehicleInsurance vehicleInsurance in vehicleInsurances)
            {
                VehicleInsuranceItem item = new VehicleInsuranceItem();
                item.Id = vehicleInsurance.Id;
                item.Name = vehicleInsurance.Name;
                item.Created = vehicleInsurance.Created.LocalizedDateTime();
                item.Phone = vehicleInsurance.Phone;
                item.Email = vehicleInsurance.Email;
                item.AgentName = vehicleInsurance.AgentName;
                item.ZipCode = vehicleInsurance.ZipCode;
                item.Premium = string.Format(CultureInfo.CurrentCulture, "{0:C2}", vehicleInsurance.Premium);
                item.State = vehicleInsurance.State;
                item.VehicleId = vehicleInsurance.VehicleId;
                item.PolicyNumber = vehicleInsurance.PolicyNumber;
                item.Notes = vehicleInsurance.Notes;
                foreach (VehicleInsuranceCoverageType coverageType in vehicleInsurance.CoverageType)
                {
                    if (coverageType.EntityStatus == EntityStatus.Deleted)
                    {
                        continue;
                    }
                    item.CoverageType.Add(coverageType.CoverageType);
                }
                allItems.Add(item);
            }

            return allItems;
        }

        public async Task AddVehicleInsurance(VehicleInsurance vehicleInsurance)
        {
            await this.EntityContext.VehicleInsurance.AddAsync(vehicleInsurance);
            await this.EntityContext.SaveChangesAsync();
        }

        public async Task<int> DeleteVehicleInsurance(Guid id)
        {
            var vehicleInsurance = await GetByVehicleInsuranceId(id);
            if (vehicleInsurance == null)
                return 0;
            this.EntityContext.RemoveRange(vehicleInsurance.CoverageType);
            this.EntityContext.Remove(vehicleInsurance);
            return await EntityContext.SaveChangesAsync();
        }

        public async Task<List<VehicleInsurance>> GetAllAsNoTrackingEntities()
        {
            var all = await EntityContext.VehicleInsurance.AsNoTracking().Where(x => x.EntityStatus != EntityStatus.Deleted).ToListAsync();

            return all;
        }

        async Task<VehicleInsurance> GetByVehicleInsuranceId(Guid id)
        {
            return await FirstOrDefault(x => x.Id == id);
        }


        #region IContracts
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
    }
}
