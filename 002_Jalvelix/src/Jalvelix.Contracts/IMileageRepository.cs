/*
 * Declares the data-access contract for Mileage entities. It offers fixed queries by deletion
 * flag, vehicle, date and year, plus open-ended queries by specification or by a LINQ predicate.
 * Writes cover adding, updating, deleting, purging and a batch add-or-update that returns
 * MileageItem objects. Every member is marked NoInlining.
 */
using Jalvelix.EF.Models;
using Jalvelix.Models;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System;
using System.Linq.Expressions;

namespace Jalvelix.IContracts
{
    public interface IMileageRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileagesAsync(bool isDeleted = false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileagesAsync(Guid vehicleId, bool isDeleted = false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileagesAsync(Guid vehicleId, DateTime filterDate, bool isDeleted = false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task AddMileageAsync(Mileage mileage);

        /// <summary>
        /// This is synchronous and void, unlike UpdateAsync at 425, so it reports no result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void UpdateMileage(Mileage mileage);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteMileageAsync(Mileage mileage);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteAllMileagesAsync();

        /// <summary>
        /// This takes entities and returns MileageItem objects, so conversion happens here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<MileageItem>> AddOrUpdateMileageAsync(List<Mileage> mileages);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> PurgeMileageAsync(Guid id);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileagesByYearAsync(int year, Guid vehicleId, bool isDeleted = false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileagesAsync(ISpecification<Mileage> specification);

        /// <summary>
        /// This is spelled GetMileageYears here, while the agent and service use GetMileagesYears.
        /// It returns records, not year numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetMileageYears(Guid vehicleId, bool isDeleted = false);

        /// <summary>
        /// The predicate defaults to null, so GetAsync() can be called with no filter; the shown
        /// signature fixes no behavior for null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> GetAsync(Expression<Func<Mileage, bool>> predicate = null);

        /// <summary>
        /// This has the same signature shape as GetMileagesAsync(ISpecification) at 413, under a
        /// different name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Mileage>> FindBySpecificationAsync(ISpecification<Mileage> specification);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateAsync(Mileage mileage);
    }
}
