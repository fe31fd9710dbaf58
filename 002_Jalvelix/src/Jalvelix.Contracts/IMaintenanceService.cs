/*
 * Declares the asynchronous contract for a vehicle's maintenance records. It covers adding a
 * record together with the ids of its supporting documents, updating, querying, soft-style
 * deletion and purging. Records can be queried by vehicle, by vehicle plus a date, by a deletion
 * flag or by a specification. Every member is marked NoInlining.
 */
using Jalvelix.EF.Models;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;

namespace Jalvelix.IContracts
{
    public interface IMaintenanceService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> AddMaintenanceAsync(Maintenance maintenance, List<Guid> supportingDocumentsIds);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateMaintenanceAsync(Maintenance maintenance);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenancesAsync(Guid vehicleId, bool isDeleted = false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenancesAsync(Guid vehicleId, DateTime filterDate, bool isDeleted = false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenancesAsync(bool isDeleted = false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Maintenance> GetMaintenanceByIdAsync(Guid id);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteMaintenanceAsync(Maintenance maintenance);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteAllMaintenancesAsync();

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> PurgeMaintenanceAsync(Guid id, Guid expenseId);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenancesAsync(ISpecification<Maintenance> specification);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenanceYearsAsync(Guid vehicleId);
    }
}
