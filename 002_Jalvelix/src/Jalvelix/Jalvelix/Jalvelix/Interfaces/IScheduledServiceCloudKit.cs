using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IScheduledServiceCloudKit
    {
        Task SaveScheduledService(ScheduledServiceItem scheduledService);

        Task SaveScheduledServices(List<ScheduledServiceItem> scheduledServices);

        Task<List<ScheduledService>> GetScheduledServiceRecords();

        Task PurgeRecord(Guid id);
    }
}
