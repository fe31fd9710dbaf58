/*
 * Repository contract for ScheduledService records beneath the service and agent. Add and
 * event-add return a plain Task, and update is synchronous. This shape fits staging work on the
 * unit of work that exposes this repository, whose Commit returns the int. It also has the batch
 * AddOrUpdateScheduledServiceAsync, which the service and agent do not declare.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IServiceRepository
    {
        Task<ScheduledService> GetScheduledServiceByIdAsync(Guid id);

        Task<IEnumerable<ScheduledService>> GetScheduledServicesAsync(bool isDeleted = false);

        Task AddScheduledServiceAsync(ScheduledService scheduledService);

        /// <summary>
        /// Synchronous, unlike the async update declared on the service and agent.
        /// </summary>
        void UpdateScheduledService(ScheduledService vehicle);

        Task<int> DeleteScheduledServiceAsync(ScheduledService vehicle);

        Task<int> DeleteAllScheduledServicesAsync();

        /// <summary>
        /// Takes ScheduledService entities and returns ScheduledServiceItem objects, the type
        /// IScheduledServiceCloudKit saves.
        /// </summary>
        Task<List<ScheduledServiceItem>> AddOrUpdateScheduledServiceAsync(List<ScheduledService> scheduledServices);

        Task<int> PurgeScheduledServiceAsync(Guid id);

        Task<JalvelixEvent> GetJalvelixEventAsync(Guid sourceId);

        /// <summary>
        /// Adds an event with no result, while the service's SaveJalvelixEventAsync returns an int.
        /// </summary>
        Task AddJalvelixEventAsync(JalvelixEvent jalvelixEvent);

        Task<IEnumerable<ScheduledService>> GetScheduledServicesAsync(ISpecification<ScheduledService> specification);

        Task<int> GetPastDueCountAsync(bool isDeleted = false);
    }
}
