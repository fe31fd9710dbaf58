/*
 * Declares data access for Maintenance records: id lookup, listing for all vehicles or for one
 * vehicle (optionally from a filter date), specification queries and a year query for one vehicle.
 * It also covers add, update, delete, delete-all, purge and batch add-or-update. The listing
 * overloads take an isDeleted flag that defaults to false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IMaintenanceRepository
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<Maintenance> GetMaintenanceByIdAsync(Guid id);
        /// <summary>
        /// The Guid-only overload and the Guid-plus-DateTime overload both limit results to one
        /// vehicle; the DateTime one adds filterDate before the optional flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenancesAsync(Guid vehicleId, bool isDeleted = false);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenancesAsync(Guid vehicleId, DateTime filterDate, bool isDeleted = false);
        /// <summary>
        /// A call with no arguments binds to this overload, because it is the only one whose
        /// parameters are all optional.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenancesAsync(bool isDeleted = false);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task AddMaintenanceAsync(Maintenance maintenance);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UpdateMaintenance(Maintenance maintenance);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> DeleteMaintenanceAsync(Maintenance maintenance);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> DeleteAllMaintenancesAsync();
        /// <summary>
        /// Takes Maintenance entities and returns MaintenanceItem values, which is the type
        /// IMaintenanceCloudKit's saves accept.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<List<MaintenanceItem>> AddOrUpdateMaintenanceAsync(List<Maintenance> maintenances);
        /// <summary>
        /// Takes only the maintenance id, while the agent and cloud kit purges also take an expense
        /// id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> PurgeMaintenanceAsync(Guid id);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenancesAsync(ISpecification<Maintenance> specification);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Maintenance>> GetMaintenanceYearsAsync(Guid vehicleId);
    }
}
