/*
 * Extends ICloudKitSync for MileageItem and the EF Mileage entity. It adds single and batch saves,
 * record fetches, purging, and a transmission cycle that fetches unsent entities and then records
 * that they were sent.
 */
using Jalvelix.EF.Models;
using Jalvelix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System;

namespace Jalvelix.IContracts
{
    public interface IMileageCloudKit : ICloudKitSync<MileageItem, Mileage>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveMileage(MileageItem mileage);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveMileages(List<MileageItem> mileages);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<Mileage>> GetMileageRecords();

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task PurgeRecord(Guid id);

        Task<List<Mileage>> GetForTransmission();

        /// <summary>
        /// This takes the entity list, typically the one GetForTransmission returned, and updates
        /// its transmitted status.
        /// </summary>
        Task UpdateTransmittedStatus(List<Mileage> mileages);

        /// <summary>
        /// This is filtered by a MileageSearchParameters object rather than a specification or an
        /// id.
        /// </summary>
        Task<List<Mileage>> GetData(MileageSearchParameters searchParameters);
    }
}
