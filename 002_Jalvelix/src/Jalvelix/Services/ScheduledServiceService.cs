/*
 * Sits between callers and a repository unit of work for scheduled service records and their
 * events. Each write stages a change on ServiceRepository and then calls Commit on the same unit
 * of work, so that shared unit of work is what ties the steps together. Add, update and delete try
 * Rollback when staging or committing throws, and then rethrow. Delete-all and event saving commit
 * without that guard, and purge does not commit at all. Reads pass straight to the repository, and
 * the vehicle lookup first wraps its arguments in a specification.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Specification.Business;

namespace Jalvelix.Services
{
    /// <summary>
    /// Keeps no state of its own beyond the injected unit of work. Every method reaches storage
    /// through that unit of work's ServiceRepository.
    /// </summary>
    public class ScheduledServiceService : IScheduledServiceService
    {
        public IRepositoryUnitOfWork _UnitOfWork;
        IScheduledServiceCloudKit _ScheduledServiceCloudKit;
        public ScheduledServiceService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }

        /// <summary>
        /// Stages the delete and then commits. If either step throws, Rollback runs and the
        /// original exception is rethrown with its stack trace. If Rollback itself throws, that
        /// exception escapes instead of the original.
        /// </summary>
        public async Task<int> DeleteScheduledServiceAsync(ScheduledService maintenance)
        {
            try
            {
                await _UnitOfWork.ServiceRepository.DeleteScheduledServiceAsync(maintenance);

                return await _UnitOfWork.Commit();
            }
            catch
            {
                try
                {
                    await _UnitOfWork.Rollback();
                }
                catch (Exception ex)
                {
                    throw;
                }

                throw;
            }
        }

        public async Task<ScheduledService> GetScheduledServiceByIdAsync(Guid id)
        {
            return await _UnitOfWork.ServiceRepository.GetScheduledServiceByIdAsync(id);
        }
        /// <summary>
        /// Wraps the vehicle id and the deleted flag in a specification and sends it through the
        /// same repository query that the specification overload uses.
        /// </summary>
        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesForVehicleAsync(Guid id, bool isDeleted)
        {
            var specification = new ScheduledServicesForVehicleByIdSearchById
                    (
                        id,
                        isDeleted
                    );

            return await _UnitOfWork.ServiceRepository.GetScheduledServicesAsync(specification);

        }

        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesAsync(ISpecification<ScheduledService> specification)
        {
            return await _UnitOfWork.ServiceRepository.GetScheduledServicesAsync(specification);
        }

        /// <summary>
        /// Follows the same stage, commit and rollback-then-rethrow pattern as
        /// DeleteScheduledServiceAsync.
        /// </summary>
        public async Task<int> AddScheduledServiceAsync(ScheduledService maintenance)
        {

            try
            {
                await _UnitOfWork.ServiceRepository.AddScheduledServiceAsync(maintenance);

                return await _UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                try
                {
                    await _UnitOfWork.Rollback();
                }
                catch
                {
                    throw;
                }

                throw;
            }

        }

        public async Task<int> UpdateScheduledServiceAsync(ScheduledService maintenance)
        {
            try
            {
                // The repository update is not awaited, so here it only stages the change, and the
                // Commit that follows writes it.
                _UnitOfWork.ServiceRepository.UpdateScheduledService(maintenance);

                return await _UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                try
                {
                    await _UnitOfWork.Rollback();
                }
                catch (Exception rex)
                {
                    throw;
                }

                throw;
            }
        }

        public async Task<JalvelixEvent> GetLastJalvelixEventForScheduledService(Guid sourceId)
        {
            var lastEvent = await _UnitOfWork.ServiceRepository.GetJalvelixEventAsync(sourceId);

            return lastEvent;
        }

        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesAsync(bool isDeleted = false)
        {
            return await _UnitOfWork.ServiceRepository.GetScheduledServicesAsync(isDeleted);
        }

        /// <summary>
        /// Has no rollback guard: a failure in the bulk delete or in Commit propagates directly to
        /// the caller.
        /// </summary>
        public async Task<int> DeleteAllScheduledServicesAsync()
        {
            await _UnitOfWork.ServiceRepository.DeleteAllScheduledServicesAsync();
            return await _UnitOfWork.Commit();
        }

        /// <summary>
        /// Returns the repository's result as it is, and no Commit is called here.
        /// </summary>
        public async Task<int> PurgeScheduledServiceAsync(Guid id)
        {
            return await _UnitOfWork.ServiceRepository.PurgeScheduledServiceAsync(id);
        }

        /// <summary>
        /// Gives the same result as GetLastJalvelixEventForScheduledService, because it simply
        /// calls that method.
        /// </summary>
        public async Task<JalvelixEvent> GetJalvelixEventAsync(Guid sourceId)
        {
            return await GetLastJalvelixEventForScheduledService(sourceId);
        }

        /// <summary>
        /// Adds the event and commits in one step, without the rollback handling that the record
        /// writes use.
        /// </summary>
        public async Task<int> SaveJalvelixEventAsync(JalvelixEvent jalvelixEvent)
        {
            await _UnitOfWork.ServiceRepository.AddJalvelixEventAsync(jalvelixEvent);
            return await _UnitOfWork.Commit();
        }

        public async Task<int> GetPastDueCountAsync(bool isDeleted = false)
        {
            return await _UnitOfWork.ServiceRepository.GetPastDueCountAsync(isDeleted);
        }
    }
}
