/*
 * Exposes insurance record operations by creating a new EFRepositoryUnitOfWork for every call,
 * handing it to a new VehicleInsuranceService, and awaiting the service method before the using
 * block disposes the unit of work. No state is held between calls, and every result is returned
 * exactly as the service produced it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    /// <summary>
    /// Declares no fields of its own; each method is self-contained, so calls can be made in any
    /// order.
    /// </summary>
    public class VehicleInsuranceAgent : AgentBase, IVehicleInsuranceAgent
    {
        public async Task<int> AddVehicleInsuranceAsync(VehicleInsurance insurance)
        {
            // Awaiting inside the using block keeps the unit of work alive until the service
            // finishes.
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var affectedRows = await new VehicleInsuranceService(uow).AddVehicleInsuranceAsync(insurance);
                return affectedRows;
            }
        }

        public async Task<int> UpdateVehicleInsuranceAsync(VehicleInsurance insurance)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var affectedRows = await new VehicleInsuranceService(uow).UpdateVehicleInsuranceAsync(insurance);
                return affectedRows;
            }
        }

        public async Task<int> DeleteVehicleInsuranceAsync(VehicleInsurance insurance)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var affectedRows = await new VehicleInsuranceService(uow).DeleteVehicleInsuranceAsync(insurance);
                return affectedRows;
            }
        }

        public async Task<VehicleInsurance> GetVehicleInsuranceByIdAsync(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new VehicleInsuranceService(uow).GetVehicleInsuranceByIdAsync(id);
                return result;
            }
        }

        /// <summary>
        /// isDeleted defaults to false when omitted and is forwarded unchanged.
        /// </summary>
        public async Task<IEnumerable<VehicleInsurance>> GetVehicleInsurancesAsync(bool isDeleted = false)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new VehicleInsuranceService(uow).GetVehicleInsurancesAsync(isDeleted);
                return result;
            }
        }

        /// <summary>
        /// Purge takes an id while DeleteVehicleInsuranceAsync takes the entity; each simply
        /// forwards to its service counterpart.
        /// </summary>
        public async Task<int> PurgeVehicleInsuranceAsync(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var affectedRows = await new VehicleInsuranceService(uow).PurgeVehicleInsuranceAsync(id);
                return affectedRows;
            }
        }

        /// <summary>
        /// Takes no arguments and returns the service's integer result for the whole operation.
        /// </summary>
        public async Task<int> DeleteAllVehicleInsurancesAsync()
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var affectedRows = await new VehicleInsuranceService(uow).DeleteAllVehicleInsurancesAsync();
                return affectedRows;
            }
        }
    }
}
