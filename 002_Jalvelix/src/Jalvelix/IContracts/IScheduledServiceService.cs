/*
 * Service contract for ScheduledService records that covers add, update, lookup by Guid, deletion
 * of one or all, purging, JalvelixEvent access by source id, specification queries and a past-due
 * count. Its members match IServiceAgent one for one, and listing and counting take an isDeleted
 * flag that defaults to false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;

namespace Jalvelix.IContracts
{
    public interface IScheduledServiceService
    {
        Task<int> AddScheduledServiceAsync(ScheduledService scheduledService);

        Task<int> UpdateScheduledServiceAsync(ScheduledService scheduledService);

        Task<IEnumerable<ScheduledService>> GetScheduledServicesAsync(bool isDeleted = false);

        Task<ScheduledService> GetScheduledServiceByIdAsync(Guid id);

        Task<int> DeleteScheduledServiceAsync(ScheduledService scheduledService);

        Task<int> DeleteAllScheduledServicesAsync();

        Task<int> PurgeScheduledServiceAsync(Guid id);

        Task<JalvelixEvent> GetJalvelixEventAsync(Guid sourceId);

        /// <summary>
        /// Saving an event returns an int here, while IServiceRepository.AddJalvelixEventAsync
        /// returns a plain Task.
        /// </summary>
        Task<int> SaveJalvelixEventAsync(JalvelixEvent jalvelixEvent);

        /// <summary>
        /// Filters through an ISpecification whose Predicate expression picks the matching records.
        /// </summary>
        Task<IEnumerable<ScheduledService>> GetScheduledServicesAsync(ISpecification<ScheduledService> specification);

        Task<int> GetPastDueCountAsync(bool isDeleted = false);
    }
}
