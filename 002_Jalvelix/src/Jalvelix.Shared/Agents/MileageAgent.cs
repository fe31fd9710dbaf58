/*
 * Hands each mileage request to a MileageService built over a new EFRepositoryUnitOfWork and
 * returns the service's result unchanged. The agent holds no fields, so calls share no state and
 * need no order. Each method opens its own unit of work, awaits the service inside a using block,
 * and disposes the unit of work once that await completes.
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
    /// Implements IMileageAgent on top of AgentBase, and every member below follows the same open,
    /// await and dispose pattern.
    /// </summary>
    public class MileageAgent : AgentBase, IMileageAgent
    {
        public MileageAgent() { }

        /// <summary>
        /// Does the same as AddMileageAsync: both pass the record to the service's AddMileageAsync
        /// and return its int result.
        /// </summary>
        public async Task<int> AddExpense(Mileage expense)
        {
            // The await stays inside the using block, because returning the service's task
            // unawaited would dispose the unit of work while the add could still be running.
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var id = await new MileageService(uow).AddMileageAsync(expense);
                return id;
            }
        }

        public async Task<int> AddMileageAsync(Mileage mileage)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var id = await new MileageService(uow).AddMileageAsync(mileage);
                return id;
            }
        }

        public async Task<IEnumerable<Mileage>> GetMileagesAsync(ISpecification<Mileage> specification)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new MileageService(uow).GetMileagesAsync(specification);
                return result;
            }
        }

        /// <summary>
        /// With no argument isDeleted is false, and the flag goes to the service as given.
        /// </summary>
        public async Task<IEnumerable<Mileage>> GetMileagesAsync(bool isDeleted = false)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new MileageService(uow).GetMileagesAsync(isDeleted);
                return result;
            }
        }

        /// <summary>
        /// A call with only a vehicle id resolves here, since the overload below also needs a date.
        /// </summary>
        public async Task<IEnumerable<Mileage>> GetMileagesAsync(Guid vehicleId, bool isDeleted = false)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new MileageService(uow).GetMileagesAsync(vehicleId, isDeleted);
                return result;
            }
        }

        /// <summary>
        /// Adds a date to the vehicle and deleted-flag filters, and all three values are passed
        /// through unchanged.
        /// </summary>
        public async Task<IEnumerable<Mileage>> GetMileagesAsync(Guid vehicleId, DateTime filterDate, bool isDeleted = false)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new MileageService(uow).GetMileagesAsync(vehicleId, filterDate, isDeleted);
                return result;
            }
        }

        public async Task<IEnumerable<Mileage>> GetMileagesByYearAsync(int year, Guid vehicleId, bool isDeleted = false)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new MileageService(uow).GetMileagesByYearAsync(year, vehicleId, isDeleted);
                return result;
            }
        }

        public async Task<int> UpdateMileageAsync(Mileage expense)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var id = await new MileageService(uow).UpdateMileageAsync(expense);
                return id;
            }
        }

        public async Task<int> DeleteMileageAsync(Mileage mileage)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var number = await new MileageService(uow).DeleteMileageAsync(mileage);
                return number;
            }
        }

        /// <summary>
        /// Takes no filter and returns the service's int result as is.
        /// </summary>
        public async Task<int> DeleteAllMileagesAsync()
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new MileageService(uow).DeleteAllMileagesAsync();
            }
        }

        public async Task<int> PurgeMileageAsync(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new MileageService(uow).PurgeMileageAsync(id);
            }
        }

        /// <summary>
        /// Despite the name, the result is a sequence of Mileage records, returned exactly as the
        /// service's GetMileagesYears gives it.
        /// </summary>
        public async Task<IEnumerable<Mileage>> GetMileagesYears(Guid vehicleId, bool isDeleted = false)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new MileageService(uow).GetMileagesYears(vehicleId, isDeleted);
                return result;
            }
        }
    }
}
