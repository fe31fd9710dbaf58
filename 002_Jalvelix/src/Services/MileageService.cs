/*
 * Exposes mileage records through the mileage repository of a unit of work passed to the
 * constructor. Writes stage a change and then return the result of Commit. Add, update and delete
 * run their repository call under a Polly retry policy, but Commit runs only once. Reads filter by
 * soft-delete flag, vehicle, creation date or year, or by a given specification.
 */
using System;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using System.Collections.Generic;
using Polly;
using System.Text.RegularExpressions;
using Jalvelix.Specification.Business;

namespace Jalvelix.Services
{
    public partial class MileageService : IMileageService
    {
        /// <summary>
        /// Every method reads or writes through this unit of work, so one Commit saves all changes
        /// staged on the same instance.
        /// </summary>
        public IRepositoryUnitOfWork _UnitOfWork;
        IMileageCloudKit _MileageCloudKit;
        
        public MileageService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }
        
        public async Task<int> AddMileageAsync(Mileage mileage)
        {
            // RetryAsync with only a callback retries once, so the add is tried at most twice. The
            // empty callback adds no delay, and a second failure is thrown before Commit runs.
            await Policy.Handle<Exception>().RetryAsync(async (exception, retryCount) =>
            {
            }).ExecuteAsync(async () => await _UnitOfWork.MileageRepository.AddMileageAsync(mileage));

            return await _UnitOfWork.Commit();
        }

        public async Task<int> UpdateMileageAsync(Mileage mileage)
        {
            await Policy.Handle<Exception>().RetryAsync(async (exception, retryCount) =>
            {
            }).ExecuteAsync(async () => await _UnitOfWork.MileageRepository.UpdateAsync(mileage));

            return await _UnitOfWork.Commit();
        }

        public async Task UpdateCreatedDateAsync()
        {
            // GetAsync with no filter loads the records to normalise. Each record is staged, and
            // one Commit at the end saves them all together.
            var result = await _UnitOfWork.MileageRepository.GetAsync();

            // Matches a slash or hyphen together with any whitespace around it, so "a - b" or "a/
            // b" both become "a/b".
            var regex = new Regex(@"\s*(?:\/|-)\s*");

            foreach (var r in result)
            {
                // Regex.Replace throws on null input, so records without a date string are
                // skipped.
                if (r.CreatedDateString is null)
                {
                    continue;
                }

                r.CreatedDateString = regex.Replace(r.CreatedDateString, "/");

                _ = await _UnitOfWork.MileageRepository.UpdateAsync(r);
            }

            await _UnitOfWork.Commit();
        }

        public async Task<int> DeleteMileageAsync(Mileage mileage)
        {
            _ = await Policy.Handle<Exception>().RetryAsync(async (exception, retryCount) =>
            {
            }).ExecuteAsync(async () => await _UnitOfWork.MileageRepository.DeleteMileageAsync(mileage));

            return await _UnitOfWork.Commit();
        }

        public async Task<IEnumerable<Mileage>> GetMileagesAsync(bool isDeleted)
        {
            return await _UnitOfWork.MileageRepository.GetAsync(m => m.IsDeleted == isDeleted);
        }

        public async Task<IEnumerable<Mileage>> GetMileagesAsync(ISpecification<Mileage> specification)
        {
            return await _UnitOfWork.MileageRepository.FindBySpecificationAsync(specification);
        }

        public async Task<IEnumerable<Mileage>> GetMileagesAsync(Guid vehicleId, bool isDeleted)
        {
            return await _UnitOfWork.MileageRepository.GetAsync(m => m.VehicleId == vehicleId && m.IsDeleted == isDeleted);
        }

        public async Task<IEnumerable<Mileage>> GetMileagesAsync(Guid vehicleId, DateTime filterDate, bool isDeleted)
        {
            // The comparison is strict, so records created exactly at filterDate are left out.
            return await _UnitOfWork.MileageRepository.GetAsync(m => m.VehicleId == vehicleId && m.CreatedDate > filterDate && m.IsDeleted == isDeleted);
        }

        public async Task<IEnumerable<Mileage>> GetMileagesByYearAsync(int year, Guid vehicleId, bool isDeleted)
        {
            return await _UnitOfWork.MileageRepository.FindBySpecificationAsync(MileageSpecifications.MileageByYear(year, vehicleId, isDeleted));
        }

        public async Task<IEnumerable<Mileage>> GetMileageAsync(Guid id, bool noTracking, bool isDeleted)
        {
            // noTracking only picks which id specification is used. The result is a sequence even
            // for a single id.
            if (noTracking)
            {
                return await _UnitOfWork.MileageRepository.FindBySpecificationAsync(MileageSpecifications.MileageByIdNoTrack(id));
            }
            return await _UnitOfWork.MileageRepository.FindBySpecificationAsync(MileageSpecifications.MileageByIdTrack(id));
        }

        public async Task<int> UpdateMileages(Mileage mileage)
        {
            // The mileage is staged only when a branch matches, but Commit runs either way.
            var edit = await HasSettingAsync("Edit Trx");
            var delete = await HasSettingAsync("Delete Trx");
            var total = await HasSettingAsync("Hold Total");

            // A deleted mileage is saved when Hold Total is off, or when Hold Total and Delete Trx
            // are both on. A mileage that is not deleted is saved only while Hold Total is off.
            // For example, IsDeleted false with Hold Total on matches no branch, so nothing is
            // staged.
            if (mileage.IsDeleted == true && total == true && delete == true)
            {
                await _UnitOfWork.MileageRepository.UpdateAsync(mileage);
            }
            else if (mileage.IsDeleted == true && total == false)
            {
                await _UnitOfWork.MileageRepository.UpdateAsync(mileage);
            }
            else if (mileage.IsDeleted == false && total == false && edit == true)
            {
                await _UnitOfWork.MileageRepository.UpdateAsync(mileage);
            }
            else if (mileage.IsDeleted == false && total == false)
            {
                await _UnitOfWork.MileageRepository.UpdateAsync(mileage);
            }

            return await _UnitOfWork.Commit();
        }

        public async Task<int> DeleteAllMileagesAsync()
        {
            // No Commit follows here, so the returned count is whatever the repository call
            // reports.
            return await _UnitOfWork.MileageRepository.DeleteAllMileagesAsync();
        }

        public async Task<int> PurgeMileageAsync(Guid id)
        {
            return await _UnitOfWork.MileageRepository.PurgeMileageAsync(id);
        }

        public async Task<IEnumerable<Mileage>> GetMileagesYears(Guid vehicleId, bool isDeleted)
        {
            return await _UnitOfWork.MileageRepository.GetMileageYears(vehicleId, isDeleted);
        }
    }
}
