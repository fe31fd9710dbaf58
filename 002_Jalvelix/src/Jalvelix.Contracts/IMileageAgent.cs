/*
 * Declares the asynchronous contract for mileage records. It covers adding, updating, deleting,
 * deleting all and purging by id. Queries work across all vehicles, per vehicle, per vehicle from
 * a date, per year or by specification. If the caller omits isDeleted, false is passed. Every
 * member is marked NoInlining.
 */
using Jalvelix.EF.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System;

namespace Jalvelix.IContracts
{
    public interface IMileageAgent
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> AddMileageAsync(Mileage mileage);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateMileageAsync(Mileage mileage);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileagesAsync(bool isDeleted = false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileagesAsync(Guid vehicleId, bool isDeleted = false);

        /// <summary>
        /// This adds a date filter to the per-vehicle query.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileagesAsync(Guid vehicleId, DateTime filterDate, bool isDeleted = false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteMileageAsync(Mileage mileage);


        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteAllMileagesAsync();

        /// <summary>
        /// Purge takes only an id, whereas DeleteMileageAsync takes the whole entity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> PurgeMileageAsync(Guid id);

        /// <summary>
        /// Year is a plain int and the vehicle id is required.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileagesByYearAsync(int year, Guid vehicleId, bool isDeleted = false);

        /// <summary>
        /// Despite the name, this returns Mileage records for the vehicle, not year numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileagesYears(Guid vehicleId, bool isDeleted = false);

        /// <summary>
        /// The specification lets callers supply their own filter instead of the fixed overloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileagesAsync(ISpecification<Mileage> specification);
    }
}
