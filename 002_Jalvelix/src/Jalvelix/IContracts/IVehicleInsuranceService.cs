/*
 * Declares the service-level insurance operations: the same seven members as
 * IVehicleInsuranceAgent in a different order, each returning a task. Add, update, delete,
 * delete-all and purge yield an int.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF.Models;

namespace Jalvelix.IContracts
{
    public interface IVehicleInsuranceService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> AddVehicleInsuranceAsync(VehicleInsurance insurance);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateVehicleInsuranceAsync(VehicleInsurance insurance);
        /// <summary>
        /// Calling it with no argument passes isDeleted as false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<VehicleInsurance>> GetVehicleInsurancesAsync(bool isDeleted = false);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<VehicleInsurance> GetVehicleInsuranceByIdAsync(Guid id);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteVehicleInsuranceAsync(VehicleInsurance insurance);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteAllVehicleInsurancesAsync();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> PurgeVehicleInsuranceAsync(Guid id);
    }
}
