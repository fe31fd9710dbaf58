/*
 * Exposes scheduled-service and event operations as async methods. Each method opens a fresh
 * EFRepositoryUnitOfWork, builds a ScheduledServiceService over it, and awaits the delegated call
 * before the using block disposes the unit of work. No unit of work or service instance is kept
 * between calls, so each method stands alone and callers need no particular call order. Listing
 * goes through GetAll, which defaults a null specification and passes it with the isDeleted flag
 * to the inherited ApplySpecification before querying. The overload that takes only a
 * specification skips that step.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;
using Jalvelix.Utilities;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Jalvelix.Specification.Business;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    /// <summary>
    /// Declares no fields of its own; ApplySpecification comes from AgentBase.
    /// </summary>
    public class ServiceAgent : AgentBase, IServiceAgent
    {
        public ServiceAgent()
        {
        }

        /// <summary>
        /// Default listing: builds a new ServiceSpec and sends it through GetAll, with isDeleted
        /// false unless the caller passes true.
        /// </summary>
        public Task<IEnumerable<ScheduledService>> GetScheduledServicesAsync(bool isDeleted = false)
        {
            return GetAll(new ServiceSpec(), isDeleted);
        }

        public async Task<IEnumerable<ScheduledService>> GetAll(ISpecification<ScheduledService> specification, bool isDeleted)
        {
            // The await sits inside the using block, so the unit of work is disposed only after
            // the service call completes. Returning the task un-awaited would let disposal run
            // while the query might still be in progress.
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                // A null specification becomes a new ServiceSpec, so ApplySpecification always
                // receives an instance.
                specification = specification ?? new ServiceSpec();
                ApplySpecification(specification, isDeleted);
                return await new ScheduledServiceService(unitOfWork).GetScheduledServicesAsync(specification);
            }
        }

        public async Task<ScheduledService> GetScheduledServiceByIdAsync(Guid id)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ScheduledServiceService(unitOfWork).GetScheduledServiceByIdAsync(id);
            }
        }

        public async Task<int> AddScheduledServiceAsync(ScheduledService scheduledService)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                int result = await new ScheduledServiceService(unitOfWork).AddScheduledServiceAsync(scheduledService);
                return result;
            }
        }

        public async Task<int> UpdateScheduledServiceAsync(ScheduledService scheduledService)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                int result = await new ScheduledServiceService(unitOfWork).UpdateScheduledServiceAsync(scheduledService);
                return result;
            }
        }

        public async Task<int> DeleteScheduledServiceAsync(ScheduledService scheduledService)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                int result = await new ScheduledServiceService(unitOfWork).DeleteScheduledServiceAsync(scheduledService);
                return result;
            }
        }

        public async Task<JalvelixEvent> GetJalvelixEventAsync(Guid sourceId)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ScheduledServiceService(unitOfWork).GetJalvelixEventAsync(sourceId);
            }
        }

        public async Task<int> SaveJalvelixEventAsync(JalvelixEvent jalvelixEvent)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ScheduledServiceService(unitOfWork).SaveJalvelixEventAsync(jalvelixEvent);
            }
        }

        /// <summary>
        /// Unlike GetAll, hands the specification to the service unchanged. It neither calls
        /// ApplySpecification nor substitutes a default for null.
        /// </summary>
        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesAsync(ISpecification<ScheduledService> specification)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ScheduledServiceService(unitOfWork).GetScheduledServicesAsync(specification);
            }
        }

        /// <summary>
        /// Bulk removal with no arguments; the int returned is whatever count the service reports.
        /// </summary>
        public async Task<int> DeleteAllScheduledServicesAsync()
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ScheduledServiceService(unitOfWork).DeleteAllScheduledServicesAsync();
            }
        }

        /// <summary>
        /// Removes by id rather than by entity, unlike DeleteScheduledServiceAsync, which passes
        /// the whole ScheduledService.
        /// </summary>
        public async Task<int> PurgeScheduledServiceAsync(Guid id)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ScheduledServiceService(unitOfWork).PurgeScheduledServiceAsync(id);
            }
        }

        /// <summary>
        /// The isDeleted flag is forwarded to the service as is, with no specification involved.
        /// </summary>
        public async Task<int> GetPastDueCountAsync(bool isDeleted = false)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ScheduledServiceService(unitOfWork).GetPastDueCountAsync(isDeleted);
            }
        }
    }
}
