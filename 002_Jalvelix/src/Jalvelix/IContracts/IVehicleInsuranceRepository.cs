/*
 * Declares storage access to VehicleInsurance entities: lookup by id, listing by the isDeleted
 * flag, adding, updating, deleting one or all, purging by id, and a batch add-or-update.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IVehicleInsuranceRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<VehicleInsurance> GetVehicleInsuranceByIdAsync(Guid id);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<VehicleInsurance>> GetVehicleInsurancesAsync(bool isDeleted = false);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task AddVehicleInsuranceAsync(VehicleInsurance vehicleInsurance);
        /// <summary>
        /// Synchronous and void, unlike the other changing calls here, so it reports no count and
        /// cannot be awaited.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void UpdateVehicleInsurance(VehicleInsurance vehicleInsurance);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteVehicleInsuranceAsync(VehicleInsurance vehicleInsurance);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteAllVehicleInsurancesAsync();
        /// <summary>
        /// Takes entities and returns VehicleInsuranceItem models, whereas
        /// ISupportingDocumentRepository's batch call takes and returns DocumentItem models.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<VehicleInsuranceItem>> AddOrUpdateVehicleInsuranceAsync(List<VehicleInsurance> vehicleInsurances);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> PurgeVehicleInsuranceAsync(Guid id);
    }
}
