/*
 * Keeps scheduled services in step between the local database and an iCloud zone. Saving uploads
 * items as records in batches and then marks their local rows as transmitted. Fetching runs a
 * query whose callback collects each record of the type into the shared _ScheduledServices list,
 * and the collected items are then converted. Sent reuses the same callback, OnPostFetched, on a
 * record built locally, so rows stored through UpdateEntries match what a fetch of that record
 * would yield.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CloudKit;
using Foundation;
using Jalvelix.EF.Models;
using Jalvelix.iOS.Models;
using Jalvelix.Models;

namespace Jalvelix.iOS.CloudKit
{
    /// <summary>
    /// ScheduledServiceCloudKit's IScheduledServiceCloudKit members (the scheduled services' records in iCloud, and
    /// the iCloud sync's steps) and the helper that ScheduledServiceCloudKit.cs calls.
    /// </summary>
    public partial class ScheduledServiceCloudKit
    {
        /// <summary>
        /// The scheduled services the query fetched.
        /// </summary>
        List<ScheduledService> GetAllItems() => _ScheduledServices.ToList();

        #region IScheduledServiceCloudKit

        public async Task SaveScheduledService(ScheduledServiceItem scheduledService)
        {
            await SaveScheduledServices(new List<ScheduledServiceItem> { scheduledService });
        }

        public async Task SaveScheduledServices(List<ScheduledServiceItem> scheduledServices)
        {
            await AddEntries(scheduledServices, RecordType);
            // Rows are marked only after every batch upload has been awaited; if AddEntries
            // throws, they stay untransmitted and GetUntransmittedCount still counts them.
            await UpdateTransmittedStatus(scheduledServices.Select(s => s.ToEF()).ToList());
        }

        public async Task<List<ScheduledService>> GetScheduledServiceRecords()
        {
            return (await getNewItemsFromCloudkit(RecordType)).Select(s => s.ToEF()).ToList();
        }

        public async Task PurgeRecord(Guid id)
        {
            await DeleteRecordAsync(_Database, id);
        }

        #endregion

        #region iCloud sync

        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<ScheduledService>();

        public Task<List<ScheduledService>> GetForTransmission() => _DbContext.GetUntransmitted<ScheduledService>();

        public Task UpdateTransmittedStatus(List<ScheduledService> scheduledServices) => _DbContext.MarkTransmitted(scheduledServices);

        public Task<List<ScheduledService>> GetData(ScheduledServiceSearchParameters searchParameters) => _DbContext.GetAll<ScheduledService>();

        public async Task AddEntries(List<ScheduledServiceItem> items, string recordType)
        {
            var records = await NewRecords(_Database, items, recordType, item => item.Id, SetRecord);
            // One save operation per chunk, each awaited before the next starts; with a batch size
            // of 100, 250 records go up as 100, 100 and 50.
            foreach (var group in records.Chunk(MaxBatchSize))
            {
                var source = new TaskCompletionSource<Jalvelix.iOS.Enums.Error>();
                ExcecuteSaveOperation(group.ToList(), source);
                await source.Task;
            }
        }

        public async Task<List<ScheduledServiceItem>> getNewItemsFromCloudkit(string recordType)
        {
            // Clearing the list and the cursor first keeps records of an earlier query out of this
            // result.
            _ScheduledServices = new List<ScheduledService>();
            postCursor = null;
            var source = new TaskCompletionSource<BagCompletionItem<ScheduledService>>();
            // A predicate of true matches every record of the type in RecordZoneId; the source
            // completes when the operation hands over its bag.
            ExcecuteQueryOperation(new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))) { ZoneId = RecordZoneId }, new NSOperationQueue(), source);
            var bag = await source.Task;
            return bag.Items.Select(s => new ScheduledServiceItem(s)).ToList();
        }

        public Task UpdateEntries(List<ScheduledServiceItem> items) => _DbContext.Apply(items.Select(i => i.ToEF()), Sent);

        public Task InsertEntries(List<ScheduledService> entities) => _DbContext.Insert(entities);

        /// <summary>
        /// The scheduled service as iCloud holds it once this device has sent it.
        /// </summary>
        ScheduledService Sent(ScheduledService scheduledService)
        {
            var record = new CKRecord(RecordType, new CKRecordID(scheduledService.Id.ToString().ToUpper(), RecordZoneId));
            SetRecord(new ScheduledServiceItem(scheduledService), record);
            // OnPostFetched adds to _ScheduledServices, so the list is swapped for an empty one to
            // find the converted entity at index 0, and the fetched list is put back afterwards so
            // it is not lost.
            var fetched = _ScheduledServices;
            _ScheduledServices = new List<ScheduledService>();
            OnPostFetched(record);
            var sent = _ScheduledServices[0];
            _ScheduledServices = fetched;
            return sent;
        }

        #endregion
    }
}
