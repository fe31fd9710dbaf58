/*
 * Declares maintenance sync operations on top of ICloudKitSync<MaintenanceItem, Maintenance>:
 * saves accept MaintenanceItem values, and reads and searches return Maintenance lists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IMaintenanceCloudKit : ICloudKitSync<MaintenanceItem, Maintenance>
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task SaveMaintenance(MaintenanceItem maintenance);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task SaveMaintenances(List<MaintenanceItem> maintenances);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<List<Maintenance>> GetMaintenanceRecords();
        /// <summary>
        /// Unlike the expense and insurance company cloud kits, purging here needs an expense id as
        /// well as the record id, which matches IMaintenanceAgent.PurgeMaintenanceAsync.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task PurgeRecord(Guid id, Guid expenseId);

        /// <summary>
        /// Its List&lt;Maintenance&gt; result matches what UpdateTransmittedStatus takes.
        /// </summary>
        Task<List<Maintenance>> GetForTransmission();

        Task UpdateTransmittedStatus(List<Maintenance> maintenances);

        Task<List<Maintenance>> GetData(MaintenanceSearchParameters searchParameters);
    }
}
