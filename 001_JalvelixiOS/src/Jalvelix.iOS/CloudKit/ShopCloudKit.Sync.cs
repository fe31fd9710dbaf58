/*
 * Moves shops between the local database and iCloud. A save hands the items to ExportAll and
 * throws on any status but Error.None, so MarkTransmitted runs only after a save that succeeded. A
 * fetch queries every shop record and wraps the entities as ShopItems, and UpdateEntries merges
 * them over sent local rows with Sent as the baseline. Sent parses its record through
 * ExtractAllItems, which builds a new Shop and touches no shared list. The helpers fetch a record
 * by Id (falling back to a blank one) and save or delete a single record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CloudKit;
using Foundation;
using Jalvelix.EF.Models;
using Jalvelix.iOS.Enums;
using Jalvelix.iOS.Models;
using Jalvelix.Models;

namespace Jalvelix.iOS.CloudKit
{
    /// <summary>
    /// ShopCloudKit's IShopCloudKit members (the shops' records in iCloud, and the iCloud sync's steps) and the
    /// helpers that ShopCloudKit.cs calls.
    /// </summary>
    public partial class ShopCloudKit
    {
        /// <summary> The record name of the user's profile. </summary>
        static readonly Guid ProfileJalvelixId = new Guid("5A1E2B3C-0000-4000-8000-000000000001");

        static readonly Guid ProfileId = ProfileJalvelixId;

        #region IShopCloudKit

        public async Task SaveShop(ShopItem shop)
        {
            await SaveShops(new List<ShopItem> { shop });
        }

        public async Task SaveShops(List<ShopItem> shops)
        {
            await AddEntries(shops, RecordType);
            await UpdateTransmittedStatus(shops.Select(s => s.ToEF()).ToList());
        }

        public async Task<List<Shop>> GetShopRecords()
        {
            return (await getNewItemsFromCloudkit(RecordType)).Select(s => s.ToEF()).ToList();
        }

        public Task PurgeRecord(Guid id)
        {
            return DeleteAsync(id);
        }

        #endregion

        #region iCloud sync

        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<Shop>();

        public Task<List<Shop>> GetForTransmission() => _DbContext.GetUntransmitted<Shop>();

        public Task UpdateTransmittedStatus(List<Shop> shops) => _DbContext.MarkTransmitted(shops);

        public Task<List<Shop>> GetData(ShopSearchParameters searchParameters, int languageId) => _DbContext.GetAll<Shop>();

        public async Task AddEntries(List<ShopItem> items, string recordType)
        {
            // ExportAll receives the items with the current local time, and its Error status
            // decides whether the save counts.
            var status = await ExportAll(items, DateTime.Now);
            if (status != Error.None)
                throw new InvalidOperationException($"iCloud did not save the shops: {status}.");
        }

        public async Task<List<ShopItem>> getNewItemsFromCloudkit(string recordType)
        {
            _Data = new List<Shop>();
            var source = new TaskCompletionSource<BagCompletionItem<Shop>>();
            // FromValue(true) matches every record of RecordType.
            ExcecuteQueryOperation(new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))), new NSOperationQueue(), source);
            var bag = await source.Task;
            return bag.Items.Select(s => new ShopItem(s)).ToList();
        }

        public Task UpdateEntries(List<ShopItem> items) => _DbContext.Apply(items.Select(i => i.ToEF()), Sent);

        public Task InsertEntries(List<Shop> entities) => _DbContext.Insert(entities);

        /// <summary>
        /// The shop as iCloud holds it once this device has sent it.
        /// </summary>
        Shop Sent(Shop shop)
        {
            // This CKRecord constructor takes the ID first and the type as an NSString. The record
            // name is the upper-case Id in RecordZoneId, and CloudKitId is set to the same Id on
            // the item that SetRecord reads.
            var record = new CKRecord(new CKRecordID(shop.Id.ToString().ToUpper(), RecordZoneId), (NSString)RecordType);
            SetRecord(new ShopItem(shop) { CloudKitId = shop.Id }, record);
            return ExtractAllItems(record);
        }

        #endregion

        #region The helpers of the first part

        /// <summary>
        /// The shop that the record holds.
        /// </summary>
        Shop ExtractAllItems(CKRecord record)
        {
            // A text field becomes null when the record lacks its key, and the record name must
            // parse as a Guid or Guid.Parse throws. LastUpdatedDate is read only when it is an
            // NSDate: it is converted to DateTime and written with the invariant culture's general
            // pattern (month/day/year, then 24-hour time), and otherwise it is null.
            return new Shop
            {
                Id = Guid.Parse(record.RecordID.RecordName),
                Name = record[Shop.NameKey]?.ToString(),
                Website = record[Shop.WebsiteKey]?.ToString(),
                Address = record[Shop.AddressKey]?.ToString(),
                City = record[Shop.CityKey]?.ToString(),
                State = record[Shop.StateKey]?.ToString(),
                ZipCode = record[Shop.ZipCodeKey]?.ToString(),
                Country = record[Shop.CountryKey]?.ToString(),
                Phone = record[Shop.PhoneKey]?.ToString(),
                Fax = record[Shop.FaxKey]?.ToString(),
                IsPrimaryShop = Coerce(record[Shop.IsPrimaryShopKey]),
                LastUpdatedDate = record[Shop.LastUpdatedDateKey] is NSDate date ? ((DateTime)date).ToString(System.Globalization.CultureInfo.InvariantCulture) : null,
                IsDeleted = Coerce(record[Shop.IsDeletedKey]),
            };
        }

        /// <summary>
        /// The shop's record in iCloud, else a new one under its name.
        /// </summary>
        async Task<CKRecord> GetShop_FromCloudKit(CKRecordZone zone, Guid cloudKitId)
        {
            // FetchRecord reports through a callback, so a TaskCompletionSource turns that into
            // the awaited result.
            var source = new TaskCompletionSource<CKRecord>();
            var id = new CKRecordID(cloudKitId.ToString(), zone.ZoneID);
            // Any failure, whether the record is missing or the fetch itself failed, yields a new
            // empty record with the same ID and RecordType, so the caller can fill and save it
            // either way.
            _Database.FetchRecord(id, (record, error) => source.TrySetResult(record ?? new CKRecord(id, (NSString)RecordType)));
            return await source.Task;
        }

        /// <summary>
        /// Saves the record; whether the iCloud account could be used.
        /// </summary>
        async Task<CKAccountStatus> SaveAsync(CKRecord record)
        {
            var source = new TaskCompletionSource<CKAccountStatus>();
            // Any error maps to CouldNotDetermine and success maps to Available. TrySetResult does
            // not throw if the task has already completed.
            _Database.SaveRecord(record, (saved, error) => source.TrySetResult(error == null ? CKAccountStatus.Available : CKAccountStatus.CouldNotDetermine));
            return await source.Task;
        }

        CKAccountStatus WaitforPermission(CKAccountStatus status) => status;

        async Task DeleteAsync(Guid id)
        {
            await DeleteRecordAsync(_Database, id);
        }

        #endregion
    }
}
