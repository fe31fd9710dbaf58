/*
 * Moves trips between the local database and iCloud's private database. A save writes the items to
 * iCloud through AddEntries and only then marks them transmitted locally, so a failed save leaves
 * them for GetForTransmission to offer again. A fetch queries the record zone and turns the
 * entities into MileageItems. UpdateEntries merges those items into the local rows, and Sent gives
 * the baseline each row had when this device sent it.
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
using Error = Jalvelix.iOS.Enums.Error;
using Mileage = Jalvelix.EF.Models.Mileage;

namespace Jalvelix.iOS.CloudKit
{
    /// <summary>
    /// MileageCloudKit's IMileageCloudKit members (the trips' records in iCloud, and the iCloud sync's steps).
    /// </summary>
    public partial class MileageCloudKit
    {
        #region IMileageCloudKit

        public async Task SaveMileage(MileageItem mileage)
        {
            await SaveMileages(new List<MileageItem> { mileage });
        }

        public async Task SaveMileages(List<MileageItem> mileages)
        {
            await AddEntries(mileages, RecordType);
            await UpdateTransmittedStatus(mileages.Select(m => m.ToEF()).ToList());
        }

        public async Task<List<Mileage>> GetMileageRecords()
        {
            return (await getNewItemsFromCloudkit(RecordType)).Select(m => m.ToEF()).ToList();
        }

        public async Task PurgeRecord(Guid id)
        {
            await DeleteRecordAsync(_CloudKitContainer.PrivateCloudDatabase, id);
        }

        #endregion

        #region iCloud sync

        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<Mileage>();

        public Task<List<Mileage>> GetForTransmission() => _DbContext.GetUntransmitted<Mileage>();

        public Task UpdateTransmittedStatus(List<Mileage> mileages) => _DbContext.MarkTransmitted(mileages);

        public Task<List<Mileage>> GetData(MileageSearchParameters searchParameters) => _DbContext.GetAll<Mileage>();

        public async Task AddEntries(List<MileageItem> items, string recordType)
        {
            // NewRecords builds one record per item through SetRecord, keyed by the item's Id. The
            // TaskCompletionSource turns the operation's completion callback into an awaitable
            // result, and any result other than Error.Success ends in an exception.
            var records = await NewRecords(_CloudKitContainer.PrivateCloudDatabase, items, recordType, item => item.Id, SetRecord);
            var source = new TaskCompletionSource<Error>();
            ExcecuteSaveOperation(records, source);
            if (await source.Task != Error.Success)
                throw new InvalidOperationException("iCloud did not save the trips.");
        }

        public async Task<List<MileageItem>> getNewItemsFromCloudkit(string recordType)
        {
            _Data = new List<Mileage>();
            var source = new TaskCompletionSource<BagCompletionItem<Mileage>>();
            // NSPredicate.FromValue(true) matches every record of the type, and ZoneId limits the
            // query to RecordZoneId.
            ExcecuteQueryOperation(new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))) { ZoneId = RecordZoneId }, new NSOperationQueue(), source);
            var bag = await source.Task;
            return bag.Items.Select(m => new MileageItem(m)).ToList();
        }

        public Task UpdateEntries(List<MileageItem> items) => _DbContext.Apply(items.Select(i => i.ToEF()), Sent);

        public Task InsertEntries(List<Mileage> entities) => _DbContext.Insert(entities);

        /// <summary>
        /// The trip as iCloud holds it once this device has sent it.
        /// </summary>
        Mileage Sent(Mileage mileage)
        {
            // The record is built the way a saved one is and then parsed by OnPostFetched, the
            // path query results take. Apply therefore compares iCloud's values with values that
            // made the same round trip. OnPostFetched appends to _mileages, so the fetched list is
            // set aside and replaced by an empty one whose first element is the result, then put
            // back.
            var record = new CKRecord(RecordType, new CKRecordID(mileage.Id.ToString().ToUpper(), RecordZoneId));
            SetRecord(new MileageItem(mileage), record);
            var fetched = _mileages;
            _mileages = new List<Mileage>();
            OnPostFetched(record);
            var sent = _mileages[0];
            _mileages = fetched;
            return sent;
        }

        #endregion
    }
}
