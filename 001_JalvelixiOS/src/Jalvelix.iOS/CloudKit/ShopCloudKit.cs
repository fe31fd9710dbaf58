/*
 * Syncs shop data with a CloudKit database: SetRecord copies ShopItem values into CKRecords, which
 * are saved one at a time by AddToCloudService or in batches by ExportAll, while queries page
 * through results by cursor and collect Shop objects. Each CloudKit operation reports back through
 * a TaskCompletionSource that a completion handler resolves with an Enums.Error value, and callers
 * await it to decide whether to retry. All query pages share the _Data list and one
 * TaskCompletionSource, so the caller gets a single result after the last page or the first error.
 * The assembly attribute registers the class with the Xamarin.Forms DependencyService.
 */
using CloudKit;
using Foundation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.iOS.CloudKit;
using Jalvelix.iOS.Enums;
using Jalvelix.iOS.Models;
using Jalvelix.Models;
[assembly: Xamarin.Forms.Dependency(typeof(ShopCloudKit))]
namespace Jalvelix.iOS.CloudKit
{
    public partial class ShopCloudKit : CloudKitBase, IShopCloudKit
    {
        /// <summary>
        /// CloudKit record type given to every new record created in ExportAll and
        /// AddToCloudService.
        /// </summary>
        private const string RecordType = "Shop";

        private const string Name = "Name";
        private const string Website = "Website";
        private const string Address = "Address";
        private const string City = "City";
        private const string State = "State";
        private const string ZipCode = "ZipCode";
        private const string Country = "Country";
        private const string Phone = "Phone";
        private const string Fax = "Fax";
        private const string LastUpdatedDate = "LastUpdatedDate";
        private const string IsPrimaryShop = "IsPrimaryShop";
        private const string IsDeleted = "IsDeleted";

        /// <summary>
        /// Collects the Shop objects built from fetched records across every page of a query;
        /// nothing here clears it between queries.
        /// </summary>
        private List<Shop> _Data { get; set; }
        /// <summary>
        /// Holds the cursor from the latest query completion; it is null once the final page has
        /// arrived.
        /// </summary>
        private CKQueryCursor postCursor;

        public ShopCloudKit()
        {

        }

        /// <summary>
        /// Saves one batch of records and returns at once; the outcome arrives later, when
        /// OnSaveBatchCompleted resolves the given source.
        /// </summary>
        private void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<Enums.Error> source)
        {
            var modifyRecordsOperation = new CKModifyRecordsOperation();
            modifyRecordsOperation.RecordsToSave = _Group.ToArray();
            // AllKeys sends every field of each record and overwrites the server copy without
            // checking whether it changed, so a retried batch simply rewrites the same values.
            modifyRecordsOperation.SavePolicy = CKRecordSavePolicy.AllKeys;
            modifyRecordsOperation.QualityOfService = NSQualityOfService.Default;

            modifyRecordsOperation.ModifyRecordsCompletionBlock = (CKRecord[] savedRecords, CKRecordID[] ids, NSError
                operationError) =>
            {
                OnSaveBatchCompleted(savedRecords, ids, operationError, source);
            };
            _Database.AddOperation(modifyRecordsOperation);
        }

        /// <summary>
        /// Turns the operation's NSError into an Enums.Error and resolves the source exactly once.
        /// Only LimitExceeded and NetworkIssue lead ExportAll to retry; any other failure becomes
        /// CouldNotBeSaved and ends that batch's retry loop.
        /// </summary>
        private void OnSaveBatchCompleted(CKRecord[] savedRecords, CKRecordID[] deletedRecordIds, NSError operationError, TaskCompletionSource<Enums.Error> source)
        {
            if (operationError == null)
            {
                source.SetResult(Enums.Error.None);
                return;
            }

            if (operationError.Code == (int)CKErrorCode.LimitExceeded)
            {
                System.Diagnostics.Debug.WriteLine("CloudKit, Limit Excceded: Retrying in 3 mintues.");
                source.SetResult(Enums.Error.LimitExceeded);
                return;
            }

            // Network failure, network unavailable, service unavailable and zone busy all map to
            // the single NetworkIssue value.
            if (operationError.Code == (int)CKErrorCode.NetworkFailure || operationError.Code == (int)CKErrorCode.NetworkUnavailable || operationError.Code == (int)CKErrorCode.ServiceUnavailable || operationError.Code == (int)CKErrorCode.ZoneBusy)
            {
                System.Diagnostics.Debug.WriteLine("CloudKit, issue connecting to iCloud: Retrying in 3 mintues.", operationError.Code, operationError.LocalizedDescription);
                source.SetResult(Enums.Error.NetworkIssue);
                return;
            }

            System.Diagnostics.Debug.WriteLine("Batch Item Could not be saved.");
            source.SetResult(Enums.Error.CouldNotBeSaved);
        }

        #region ExcecuteJobQueryOperationd 

        /// <summary>
        /// Starts one page of a query. Each fetched record is appended to _Data, and the completion
        /// handler decides whether to chain another page.
        /// </summary>
        public void ExcecuteQueryOperation(CKQueryOperation queryoperation, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<Shop>> source)
        {
            queryoperation.RecordFetchedBlock = OnPostFetched;
            queryoperation.QueryCompletionBlock = (cursor, operationError) =>
            {
                OnBatchCompleted(cursor,
                                 operationError,
                                 operationQueue,
                                 source);
            };
            _Database.AddOperation(queryoperation);
        }

        private void OnPostFetched(CKRecord item)
        {
            var post = ExtractAllItems(item);
            _Data.Add(post);
        }

        /// <summary>
        /// When there is no error and a cursor is returned, more results remain, so a new operation
        /// built from that cursor continues with the same source. When the cursor is null the query
        /// is finished and the source gets the whole _Data list. Any error resolves the source with
        /// an error item; records already added to _Data from earlier pages stay in the list.
        /// </summary>
        private void OnBatchCompleted(
            CKQueryCursor cursor,
            NSError operationError,
            NSOperationQueue operationQueue,
            TaskCompletionSource<BagCompletionItem<Shop>> source)
        {
            if (operationError == null && cursor != null)
            {
                postCursor = cursor;
                ExcecuteQueryOperation(new CKQueryOperation(cursor), operationQueue, source);
            }

            else if (operationError == null)
            {
                postCursor = cursor;
                source.SetResult(new BagCompletionItem<Shop>(_Data));
            }

            else if (operationError.Code == (int)CKErrorCode.LimitExceeded)
            {
                System.Diagnostics.Debug.WriteLine("CloudKit, Limit Excceded: Retrying in 3 mintues.");
                source.SetResult(new BagCompletionItem<Shop>(Error.LimitExceeded));
            }

            else if (operationError.Code == (int)CKErrorCode.NetworkFailure || operationError.Code == (int)CKErrorCode.NetworkUnavailable || operationError.Code == (int)CKErrorCode.ServiceUnavailable || operationError.Code == (int)CKErrorCode.ZoneBusy)
            {
                System.Diagnostics.Debug.WriteLine("CloudKit, issue connecting to iCloud: ");
                source.SetResult(new BagCompletionItem<Shop>(Error.NetworkIssue));
            }

            else
            {
                System.Diagnostics.Debug.WriteLine("CloudKit, query could not be completed.");
                source.SetResult(new BagCompletionItem<Shop>(Error.FailedToFetch));
            }
        }

        #endregion ExcecuteJobQueryOperationd 

        /// <summary>
        /// Writes every shop field into the record under the keys defined on Shop. Text fields
        /// become NSString, the identifier is stored as its string form, booleans become NSNumber
        /// and the update time is converted to NSDate.
        /// </summary>
        private static void SetRecord(ShopItem item, CKRecord _Record)
        {
            _Record.SetObjectForKey(new NSString(item.Name), (NSString)Shop.NameKey);
            _Record.SetObjectForKey(new NSString(item.Website), (NSString)Shop.WebsiteKey);
            _Record.SetObjectForKey(new NSString(item.Address), (NSString)Shop.AddressKey);
            _Record.SetObjectForKey(new NSString(item.City), (NSString)Shop.CityKey);
            _Record.SetObjectForKey(new NSString(item.State), (NSString)Shop.StateKey);
            _Record.SetObjectForKey(new NSString(item.ZipCode), (NSString)Shop.ZipCodeKey);
            _Record.SetObjectForKey(new NSString(item.Country), (NSString)Shop.CountryKey);
            _Record.SetObjectForKey(new NSString(item.Phone), (NSString)Shop.PhoneKey);
            _Record.SetObjectForKey(new NSString(item.Fax), (NSString)Shop.FaxKey);

            _Record.SetObjectForKey(new NSString(item.Identifier.ToString()), (NSString)Shop.IdKey);
            _Record.SetObjectForKey(NSNumber.FromBoolean(item.IsPrimaryShop), (NSString)Shop.IsPrimaryShopKey);
            _Record.SetObjectForKey((NSDate)item.LastUpdateDate, (NSString)Shop.LastUpdatedDateKey);
            _Record.SetObjectForKey(NSNumber.FromBoolean(item.IsDeleted), (NSString)Shop.IsDeletedKey);
        }


        /// <summary>
        /// Builds one record per item and saves them in groups of BatchLimit, waiting for each
        /// group to finish before sending the next. For example, if BatchLimit were 100, 250 items
        /// give Iterator = 2, so two full groups of 100 are saved, then the remaining 50 go in a
        /// final group. The method returns that final group's status, or None when the count
        /// divides evenly.
        /// </summary>
        public async Task<Enums.Error> ExportAll(List<ShopItem> bags, DateTime lastUpdated)
        {
            var _Items = new List<CKRecord>();
            foreach (ShopItem item in bags)
            {
                // An item with no CloudKit id gets a new Guid here, so it is saved as a new
                // record; the lookup only logs the stored shop's State.
                if (item.CloudKitId == default(Guid))
                {
                    var context = new DatabaseContext();
                    var shopInfo = context.Shops.Find(item.Id);
                    System.Diagnostics.Debug.WriteLine($"Bad ShopInfo {shopInfo.State}");
                    item.CloudKitId = Guid.NewGuid();
                }

                var id = new CKRecordID(item.CloudKitId.ToString(), RecordZoneId);
                var _Record = new CKRecord(id, (NSString)RecordType);
                SetRecord(item, _Record);
                _Items.Add(_Record);
            }

            var Iterator = bags.Count / BatchLimit;
            var Position = 0;
            for (int i = 0; i < Iterator; i++)
            {
                List<CKRecord> _Group = new List<CKRecord>();
                for (int j = 0; j < BatchLimit; j++)
                {
                    if (Position > bags.Count)
                    {
                        continue;
                    }

                    _Group.Add(_Items[Position]);
                    Position++;
                }

                var source = new TaskCompletionSource<Enums.Error>();
                ExcecuteSaveOperation(_Group, source);
                var status = await source.Task;

                // Waits one minute between attempts and resends the same group until the status is
                // neither NetworkIssue nor LimitExceeded; there is no cap on attempts.
                while (status == Enums.Error.NetworkIssue || status == Enums.Error.LimitExceeded)
                {
                    await Task.Delay(new TimeSpan(0, 0, 1, 0, 0));
                    source = new TaskCompletionSource<Enums.Error>();
                    ExcecuteSaveOperation(_Group, source);
                    status = await source.Task;
                }

                System.Diagnostics.Debug.WriteLine($"Batched Saved, Position:{Position}");
            }
            // Items left over after the full groups, fewer than BatchLimit of them, are sent
            // together as one last group.
            if (Position < _Items.Count)
            {
                List<CKRecord> _Group = new List<CKRecord>();
                for (int k = Position; k < _Items.Count; k++)
                {
                    _Group.Add(_Items[k]);
                    Position++;
                }
                System.Diagnostics.Debug.WriteLine($"Last Batched Saved, Item Count: {Position}");

                var source = new TaskCompletionSource<Enums.Error>();
                ExcecuteSaveOperation(_Group, source);
                var status = await source.Task;

                while (status == Enums.Error.NetworkIssue || status == Enums.Error.LimitExceeded)
                {
                    await Task.Delay(new TimeSpan(0, 0, 1, 0, 0));
                    source = new TaskCompletionSource<Enums.Error>();
                    ExcecuteSaveOperation(_Group, source);
                    status = await source.Task;
                }
                return status;
            }

            return Enums.Error.None;
        }

        /// <summary>
        /// Saves a single shop. An item without a CloudKit id gets a new record in the zone
        /// returned by Setup; otherwise the existing record is fetched. If that fetch gives null,
        /// nothing is saved.
        /// </summary>
        public async Task AddToCloudService(ShopItem item)
        {
            await InitalizeDatabaseAsync();
            var zone = await Setup();
            System.Diagnostics.Debug.WriteLine($"CloudKit -Add To Shop Service: {item.Name}");
            CKRecord _Item;

            if (item.CloudKitId == default(Guid))
            {
                item.CloudKitId = Guid.NewGuid();
                var id = new CKRecordID(item.CloudKitId.ToString(), zone.ZoneID);
                _Item = new CKRecord(id, (NSString)RecordType);
                System.Diagnostics.Debug.WriteLine($"New BagItem {item.Name} ");
            }
            else
            {
                _Item = await GetShop_FromCloudKit(zone, item.CloudKitId);
                System.Diagnostics.Debug.WriteLine($"Existing or Edited BagItem {item.Name} ");
            }

            if (_Item != null)
            {
                SetRecord(item, _Item);
                var perStatus = await SaveAsync(_Item);
                // SaveAsync returns the iCloud account status. Until it is Available, the loop
                // asks WaitforPermission for a new status every 600 ms and saves again once that
                // status is Available, with no limit on how long it waits.
                while (perStatus != CKAccountStatus.Available)
                {
                    perStatus = WaitforPermission(perStatus);
                    await Task.Delay(new TimeSpan(0, 0, 0, 0, 600));
                    if (perStatus == CKAccountStatus.Available)
                    {
                        perStatus = await SaveAsync(_Item);
                    }
                }
                System.Diagnostics.Debug.WriteLine("BagItem Saved");
            }
        }


        /// <summary>
        /// Writes one profile record whose record name comes from ProfileJalvelixId and whose Id
        /// field comes from ProfileId, stamped with the current time. The cloudKitId argument is
        /// only logged and returned unchanged, and the save status is not checked.
        /// </summary>
        public async Task<Guid?> SavePofileToCloud(Jalvelix.Models.ProfileItem profile, Guid? cloudKitId)
        {
            await InitalizeDatabaseAsync();
            var zone = await Setup();
            var id = new CKRecordID(ProfileJalvelixId.ToString(), zone.ZoneID);
            var _Record = new CKRecord(id, (NSString)ProfileCoreData.RecordType);

            _Record.SetObjectForKey(new NSString(profile.FirstName), (NSString)ProfileCoreData.FirstNameKeyNKey);
            _Record.SetObjectForKey(NSNumber.FromInt32(profile.Image), (NSString)ProfileCoreData.ImageKeyNKey);
            _Record.SetObjectForKey(new NSString(profile.LastName), (NSString)ProfileCoreData.LastNameKeyNKey);
            _Record.SetObjectForKey(new NSString(ProfileId.ToString()), (NSString)ProfileCoreData.IdKeyNKey);
            _Record.SetObjectForKey(new NSString(profile.DisplayName), (NSString)ProfileCoreData.DisplayNameKeyNKey);
            _Record.SetObjectForKey(NSDate.FromTimeIntervalSinceNow(0), (NSString)ProfileCoreData.LastUpdatedDateKeyNKey);

            System.Diagnostics.Debug.WriteLine($"Before Save Cloud ID: {cloudKitId}");
            await SaveAsync(_Record);
            System.Diagnostics.Debug.WriteLine($"After Save Cloud ID: {cloudKitId}");
            return cloudKitId;
        }

        /// <summary>
        /// The CloudKit id is read before any await, then the Zone field is refreshed from Setup
        /// before the record with that id is deleted.
        /// </summary>
        public async Task DeleteItem(ShopItem item)
        {
            var _Id = item.CloudKitId;
            await InitalizeDatabaseAsync();
            Zone = await Setup();
            await DeleteAsync(_Id);
        }
    }
}
