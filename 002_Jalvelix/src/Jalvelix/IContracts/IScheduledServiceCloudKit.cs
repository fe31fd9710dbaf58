/*
 * Sync contract for scheduled services that extends ICloudKitSync with ScheduledServiceItem and
 * ScheduledService as its two type arguments. Saves take ScheduledServiceItem values, while stored
 * records, the transmission queue and search results come back as ScheduledService entities.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IScheduledServiceCloudKit : ICloudKitSync<ScheduledServiceItem, ScheduledService>
    {
        Task SaveScheduledService(ScheduledServiceItem scheduledService);

        Task SaveScheduledServices(List<ScheduledServiceItem> scheduledServices);

        Task<List<ScheduledService>> GetScheduledServiceRecords();

        Task PurgeRecord(Guid id);

        Task<List<ScheduledService>> GetForTransmission();

        Task UpdateTransmittedStatus(List<ScheduledService> scheduledServices);

        Task<List<ScheduledService>> GetData(ScheduledServiceSearchParameters searchParameters);
    }
}
