/*
 * Declares maintenance operations: listing, lookup, add, update, delete, delete-all, purge,
 * specification queries and a year query for one vehicle. Every write returns an int. Adding takes
 * the ids of supporting documents along with the record, and purging takes an expense id next to
 * the maintenance id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IMaintenanceAgent
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenancesAsync(bool isDeleted = false);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<Maintenance> GetMaintenanceByIdAsync(Guid id);
        /// <summary>
        /// supportingDocumentsIds is a List&lt;Guid&gt; passed together with the record; the
        /// repository's AddMaintenanceAsync takes no such list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> AddMaintenanceAsync(Maintenance maintenance, List<Guid> supportingDocumentsIds);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> UpdateMaintenanceAsync(Maintenance maintenance);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> DeleteMaintenanceAsync(Maintenance maintenance);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> DeleteAllMaintenancesAsync();
        /// <summary>
        /// Both ids are Guid, so callers must keep the order: maintenance id first, expense id
        /// second. The repository's purge takes only the first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> PurgeMaintenanceAsync(Guid id, Guid expenseId);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenancesAsync(ISpecification<Maintenance> specification);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenanceYearsAsync(Guid vehicleId);
    }
}
