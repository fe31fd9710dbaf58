/*
 * Keeps maintenance records in step between the iCloud private database, reached through CloudKit,
 * and the local store, reached through _DbContext. To save, each MaintenanceItem is written onto a
 * record by SetRecord, the records are sent in batches one at a time, and the items are marked
 * transmitted locally after every batch succeeds. To fetch, a query for every record of the type
 * follows cursors page by page, OnPostFetched appends each record to the shared _Data list, and a
 * TaskCompletionSource completes after the last page. Each CloudKit callback is bridged to an
 * awaitable task this way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Foundation;
using CloudKit;
using Xamarin.Forms;
using FormsToolkit;
using UIKit;
using Jalvelix.Models;
using Jalvelix.iOS;
using Jalvelix.iOS.Models;
using Jalvelix.iOS.Enums;
using CoreGraphics;
using Jalvelix.iOS.CloudKit;
using Jalvelix.Services;
using System.Runtime.CompilerServices;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;

namespace Jalvelix.iOS.CloudKit
{
    public class MaintenanceCloudKit : CloudKitBase, IMaintenanceCloudKit
    {
        /// <summary>
        /// Holds the records gathered across every page of one fetch. getNewItemsFromCloudkit
        /// replaces it before querying and Sent swaps it out briefly, so those two must not overlap
        /// on one instance.
        /// </summary>
        private List<Maintenance> _Data
        {
            set; get;
        } = new List<Maintenance>();

        /// <summary>
        /// Assigned in OnBatchCompleted only once the final page has arrived.
        /// </summary>
        private CKQueryCursor postCursor;

        /// <summary>
        /// Record type used both to query and to build the record in Sent.
        /// </summary>
        private const string RecordType = "Maintenance";

        /// <summary>
        /// Field keys of the CloudKit record. SetRecord writes the same keys that OnPostFetched
        /// reads, so renaming one stops existing records from being read back.
        /// </summary>
        private const string Name = "Name";
        private const string Description = "Description";
        private const string ServiceAdvisor = "ServiceAdvisor";
        private const string ServiceDate = "ServiceDate";
        private const string WarrantyExpirationDate = "WarrantyExpirationDate";
        private const string HasWarranty = "HasWarranty";
        private const string VehicleId = "VehicleId";
        private const string ShopId = "ShopId";
        private const string ExpenseId = "ExpenseId";
        private const string LastUpdatedDate = "LastUpdatedDate";
        private const string IsDeleted = "IsDeleted";
        private const string Amount = "Amount";
        private const string OdometerReading = "OdometerReading";
        private const string OdometerReadingToNotifyAt = "OdometerReadingToNotifyAt";
        private const string MaintenanceDate = "MaintenanceDate";
        private const string ReplacementReminderDate = "ReplacementReminderDate";

        public MaintenanceCloudKit()
        { }

        /// <summary>
        /// Excecutes  a save operation.
        /// </summary>
        /// <param name="_Group">Group.</param>
        /// <param name="source">Source.</param>
        private void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<Error> source)
        {
            // ChangedKeys sends only the modified fields and does not check the server's change
            // tag, so the device's values overwrite whatever is stored.
            var operation = new CKModifyRecordsOperation(_Group.ToArray(), null)
            {
                SavePolicy = CKRecordSavePolicy.ChangedKeys,
                QualityOfService = NSQualityOfService.Utility
            };

            // assign a completion handler
            operation.ModifyRecordsCompletionHandler = (savedRecords, ids, operationError) =>
            {
                // Runs on a CloudKit callback thread and only resolves the task that AddEntries is
                // awaiting.
                OnSaveBatchCompleted(savedRecords, ids, operationError, source);
            };

            _CloudContainer.PrivateCloudDatabase.AddOperation(operation);
        }

        private void OnSaveBatchCompleted(CKRecord[] savedRecords, CKRecordID[] deletedRecordIds, NSError operationError, TaskCompletionSource<Error> source)
        {
            Error result = Error.None;

            // Any operation error collapses to Save_Local_Complete. AddEntries treats every value
            // other than None as a failed save.
            if (operationError != null)
                result = Error.Save_Local_Complete;

            source.TrySetResult(result);
        }

        public void ExcecuteQueryOperation(CKQueryOperation queryoperation, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<Maintenance>> source)
        {
            // Called once for each record in every page, including pages fetched later through the
            // cursor.
            queryoperation.RecordFetched = OnPostFetched;

            queryoperation.QueryCompletionHandler = (cursor, operationError) =>
            {
                OnBatchCompleted(cursor, operationError, operationQueue, source);
            };

            _CloudContainer.PrivateCloudDatabase.AddOperation(queryoperation);
        }

        private void OnPostFetched(CKRecord item)
        {
            // The record name is parsed as the Guid Id, and Guid parsing ignores case, so the
            // upper-case names used by PurgeRecord and Sent read back correctly. Fields read
            // without ?. must exist, because a missing one throws inside the fetch. Amount is
            // parsed with invariant culture, so 12.5 stays 12.5 on any device locale.
            _Data.Add(new Maintenance()
            {
                Id = new Guid(item.RecordID.RecordName),
                Name = item[Name].ToString(),
                Description = item[Description].ToString(),
                ServiceAdvisor = item[ServiceAdvisor].ToString(),
                ShopId = new Guid(item[ShopId].ToString()),
                ServiceDate = DateTime.Parse(item[ServiceDate].ToString()),
                ExpenseId = new Guid(item[ExpenseId].ToString()),
                HasWarranty = Boolean.Parse(item[HasWarranty].ToString()),
                LastUpdatedDate = item[LastUpdatedDate].ToString(),
                VehicleId = new Guid(item[VehicleId].ToString()),
                WarrantyExpirationDate = item[WarrantyExpirationDate] != null ? DateTime.Parse(item[WarrantyExpirationDate].ToString()) : new DateTime(),
                Amount = decimal.Parse(item[Amount].ToString(), System.Globalization.CultureInfo.InvariantCulture),
                OdometerReading = item[OdometerReading]?.ToString(),
                OdometerReadingToNotifyAt = item[OdometerReadingToNotifyAt]?.ToString(),
                MaintenanceDate = item[MaintenanceDate]?.ToString().ToNullableDateTime(),
                ReplacementReminderDate = item[ReplacementReminderDate]?.ToString().ToNullableDateTime()
            });
        }

        private void OnBatchCompleted(CKQueryCursor cursor, NSError operationError, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<Maintenance>> source)
        {
            // Failing the source makes the awaiting getNewItemsFromCloudkit throw an
            // NSErrorException.
            if (operationError != null)
            {
                source.TrySetException(new NSErrorException(operationError));
                return;
            }

            // More pages remain. A new operation continues from the cursor with the same source,
            // so the task completes only after the last page, while _Data keeps accumulating.
            if (cursor != null)
            {
                ExcecuteQueryOperation(new CKQueryOperation(cursor), operationQueue, source);
                return;
            }

            // Reached only when the cursor is null, so the result carries everything collected in
            // _Data.
            var result = new BagCompletionItem<Maintenance>()
            {
                CkQueryCursor = cursor,
                Data = _Data
            };

            postCursor = cursor;

            source.TrySetResult(result);
        }

        private static void SetRecord(MaintenanceItem item, CKRecord _Record)
        {
            // Every value is stored as text except Amount, so dates and Guids travel as their
            // ToString forms.
            _Record[Name] = (NSString)item.Name;
            _Record[Description] = (NSString)item.Description;
            _Record[ServiceAdvisor] = (NSString)item.ServiceAdvisor;
            _Record[ShopId] = (NSString)item.ShopId.ToString();
            _Record[ServiceDate] = (NSString)item.ServiceDate.ToString();
            _Record[ExpenseId] = (NSString)item.ExpenseId.ToString();
            _Record[HasWarranty] = (NSString)item.HasWarranty.ToString();
            _Record[LastUpdatedDate] = (NSString)item.Maintenance.LastUpdatedDate;
            _Record[VehicleId] = (NSString)item.VehicleId.ToString();
            _Record[WarrantyExpirationDate] = (NSString)(item.WarrantyExpirationDate != null ? item.WarrantyExpirationDate.ToString() : "");
            // Cost is sent as a double NSNumber, and OnPostFetched turns it back into a decimal.
            _Record[Amount] = NSNumber.FromDouble((double)item.Cost);
            _Record[OdometerReading] = (NSString)item.Maintenance.OdometerReading;
            _Record[OdometerReadingToNotifyAt] = (NSString)item.Maintenance.OdometerReadingToNotifyAt;
            // MaintenanceDate holds ScheduledForServiceDate and ReplacementReminderDate holds
            // OilDate. OnPostFetched reads them back into the Maintenance properties with the key
            // names.
            _Record[MaintenanceDate] = (NSString)item.ScheduledForServiceDate.ToNullableString();
            _Record[ReplacementReminderDate] = (NSString)item.OilDate.ToNullableString();
        }

        #region IMaintenanceCloudKit

        public async Task SaveMaintenance(MaintenanceItem maintenance)
        {
            // A single item goes through the batch path as a one-element list.
            await SaveMaintenances(new List<MaintenanceItem> { maintenance });
        }

        public async Task SaveMaintenances(List<MaintenanceItem> maintenances)
        {
            // Local rows are marked transmitted only after every batch has saved. If any batch
            // throws, none of the items are marked, even those in batches that already succeeded.
            await AddEntries(maintenances, RecordType);
            await UpdateTransmittedStatus(maintenances.Select(m => m.ToEF()).ToList());
        }

        public async Task<List<Maintenance>> GetMaintenanceRecords()
        {
            // Fetches every record from iCloud and converts the items into EF entities.
            return (await getNewItemsFromCloudkit(RecordType)).Select(m => m.ToEF()).ToList();
        }

        /// <summary>
        /// Deletes the maintenance's record and its expense's from iCloud.
        /// </summary>
        public async Task PurgeRecord(Guid id, Guid expenseId)
        {
            var source = new TaskCompletionSource<bool>();
            // Deletes the maintenance record and its expense record in one operation. Record names
            // are the upper-case Guid strings used when records are built.
            var operation = new CKModifyRecordsOperation(null, new[] { new CKRecordID(id.ToString().ToUpper(), RecordZoneId), new CKRecordID(expenseId.ToString().ToUpper(), RecordZoneId) })
            {
                // Resolves to true only when CloudKit reports no error.
                ModifyRecordsCompletionHandler = (saved, deleted, error) => source.TrySetResult(error == null)
            };
            _CloudContainer.PrivateCloudDatabase.AddOperation(operation);
            if (!await source.Task)
                throw new InvalidOperationException("iCloud did not delete the maintenance records.");
        }

        #endregion

        #region iCloud sync

        /// <summary>
        /// Local transmission bookkeeping delegates straight to _DbContext.
        /// </summary>
        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<Maintenance>();

        public Task<List<Maintenance>> GetForTransmission() => _DbContext.GetUntransmitted<Maintenance>();

        public Task UpdateTransmittedStatus(List<Maintenance> maintenances) => _DbContext.MarkTransmitted(maintenances);

        public Task<List<Maintenance>> GetData(MaintenanceSearchParameters searchParameters) => _DbContext.GetAll<Maintenance>();

        public async Task AddEntries(List<MaintenanceItem> items, string recordType)
        {
            // The id selector and SetRecord let the base class build one record per item and fill
            // in its fields.
            var records = await NewRecords(_CloudContainer.PrivateCloudDatabase, items, recordType, item => item.Id, SetRecord);
            // Batches go out strictly one after another. With a batch size of 400, 450 records are
            // sent as 400 and then 50.
            foreach (var group in records.Chunk(MaxBatchSize))
            {
                var source = new TaskCompletionSource<Error>();
                ExcecuteSaveOperation(group.ToList(), source);
                // The first failed batch stops the loop, so later batches are never sent.
                if (await source.Task != Error.None)
                    throw new InvalidOperationException("iCloud did not save the maintenance records.");
            }
        }

        public async Task<List<MaintenanceItem>> getNewItemsFromCloudkit(string recordType)
        {
            // Reset before querying so records from an earlier fetch are not returned again.
            _Data = new List<Maintenance>();
            var source = new TaskCompletionSource<BagCompletionItem<Maintenance>>();
            // A predicate of true matches every record of the type in RecordZoneId.
            ExcecuteQueryOperation(new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))) { ZoneId = RecordZoneId }, new NSOperationQueue(), source);
            var bag = await source.Task;
            return bag.Items.Select(m => new MaintenanceItem(m)).ToList();
        }

        /// <summary>
        /// Apply receives Sent so that local rows can be reconciled against values in the shape
        /// iCloud returns.
        /// </summary>
        public Task UpdateEntries(List<MaintenanceItem> items) => _DbContext.Apply(items.Select(i => i.ToEF()), Sent);

        public Task InsertEntries(List<Maintenance> entities) => _DbContext.Insert(entities);

        /// <summary>
        /// The maintenance as iCloud holds it once this device has sent it.
        /// </summary>
        Maintenance Sent(Maintenance maintenance)
        {
            // Builds the record exactly as a save would, then reads it back through OnPostFetched.
            // The result carries the values a later fetch would produce, such as dates
            // round-tripped through text. _Data is swapped out to capture that single entry and
            // then restored, so an in-progress fetch list is left untouched.
            var record = new CKRecord(RecordType, new CKRecordID(maintenance.Id.ToString().ToUpper(), RecordZoneId));
            SetRecord(new MaintenanceItem(maintenance), record);
            var fetched = _Data;
            _Data = new List<Maintenance>();
            OnPostFetched(record);
            var sent = _Data[0];
            _Data = fetched;
            return sent;
        }

        #endregion
    }
}
