/*
 * Reads and updates scheduled-service records in a CloudKit zone. GetScheduledServices builds a
 * query for records due on or after the last sync day and passes it to ExcecuteQueryOperation.
 * There, OnPostFetched turns each fetched record into a ScheduledService in the shared
 * _ScheduledServices list, and OnBatchCompleted follows cursors until it resolves a
 * TaskCompletionSource that the caller awaits. PersistServiceItemToCloudKit fetches an existing
 * record by its CloudKit ID, copies the item's fields onto it with SetRecord, and saves it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CloudKit;
using Foundation;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.iOS.CloudKit;
using Jalvelix.iOS.Extensions;
using Jalvelix.iOS.Models;
using Jalvelix.Models;

namespace Jalvelix.iOS.CloudKit
{
    public partial class ScheduledServiceCloudKit : CloudKitBase, IScheduledServiceCloudKit
    {
        #region Constants
        /// <summary>
        /// RecordType is the CloudKit record type that GetScheduledServices queries. The other
        /// constants are the field keys shared by SetRecord, when writing, and OnPostFetched, when
        /// reading, so both sides must use the same names.
        /// </summary>
        const string RecordType = "ScheduledService";
        const string Title = "Title";
        const string Description = "Description";
        const string ServiceDueDate = "ServiceDueDate";
        const string ServiceTime = "ServiceTime";
        const string EventAlarmType = "EventAlarmType";
        const string IsCompleted = "IsCompleted";
        const string VehicleId = "VehicleId";
        const string ShopId = "ShopId";
        const string LastUpdatedDate = "LastUpdatedDate";
        const string IsDeleted = "IsDeleted";

        #endregion

        #region Private Variables     
        /// <summary>
        /// Collects records across every page of one query and is reset at the start of each
        /// GetScheduledServices call.
        /// </summary>
        List<ScheduledService> _ScheduledServices;
        /// <summary>
        /// Holds the last cursor that was followed, and OnBatchCompleted compares the next cursor
        /// with it to decide whether to fetch another page.
        /// </summary>
        CKQueryCursor postCursor;
        #endregion

        #region Properties      

        List<ScheduledService> _Data
        {
            set
            {

            }
        }

        #endregion

        #region Constructor
        public ScheduledServiceCloudKit()
        {

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// AtomicRecordsToSave is false, so each record in the group is saved or fails on its own.
        /// AllKeys sends every field, and the outcome is handled in OnSaveBatchCompleted.
        /// </summary>
        void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<Jalvelix.iOS.Enums.Error> source)
        {
            var operation = new CKModifyRecordsOperation()
            {
                RecordsToSave = _Group.ToArray(),
                AtomicRecordsToSave = false,
                SavePolicy = CKRecordSavePolicy.AllKeys
            };

            operation.ModifyRecordsCompletionHandler = (savedRecords, ids, operationError) => OnSaveBatchCompleted(savedRecords, ids, operationError, source);
            _Database.AddOperation(operation);
        }

        void OnSaveBatchCompleted(CKRecord[] savedRecords, CKRecordID[] deletedRecordIds, NSError operationError,TaskCompletionSource<Jalvelix.iOS.Enums.Error> source)
        {
            if (operationError != null)
            {
                DisplayErrorMessage(operationError.Description);
            }
            // The source gets Error.None even when the operation failed, so a failure shows up
            // only through DisplayErrorMessage.
            source.TrySetResult(Enums.Error.None);

        }
        public void ExcecuteQueryOperation(CKQueryOperation queryoperation, NSOperationQueue operationQueue,TaskCompletionSource<BagCompletionItem<Jalvelix.EF.Models.ScheduledService>> source)
        {
            // Both handlers are attached before the operation is queued, because AddOperation lets
            // it start running.
            queryoperation.RecordFetched = OnPostFetched;
            queryoperation.Completed = (cursor, operationError) => OnBatchCompleted(cursor, operationError, operationQueue, source);
            _Database.AddOperation(queryoperation);
        }

        /// <summary>
        /// Callback method for each record fetched by the CKQueryOperation
        /// </summary>
        void OnPostFetched(CKRecord item)
        {
            // A record with no LastUpdatedDate is stamped with the current time and stored in
            // round-trip ("o") format.
            DateTimeOffset _LastModified = DateTimeOffset.Now;
            if (item[LastUpdatedDate] != null)
            {
                _LastModified = DateTimeOffset.Parse(item[LastUpdatedDate].ToString());
            }

            // The record ID is turned into a Guid and checked against the list, so a record that
            // arrives twice across batches is added once.
            if (!_ScheduledServices.Select(x => x.Id).Contains(item.Id.GetGuid()))
            {
                // ServiceDueDate and ServiceTime are read without a null check, unlike the other
                // fields. ShopId and VehicleId fall back to Guid.Empty, and the flags fall back to
                // false.
                _ScheduledServices.Add(new ScheduledService()
                {
                    Description = item[Description] != null ? item[Description].ToString() : string.Empty,
                    EventAlarmType = item[EventAlarmType] != null ? int.Parse(item[EventAlarmType].ToString()) : 0,
                    Id = item.Id.GetGuid(),
                    IsCompleted = item[IsCompleted] != null ? ((NSNumber)item[IsCompleted]).BoolValue : false,
                    IsDeleted = item[IsDeleted] != null ? ((NSNumber)item[IsDeleted]).BoolValue : false,
                    LastUpdatedDate = _LastModified.ToString("o"),
                    ServiceDueDate = DateTimeOffset.Parse(item[ServiceDueDate].ToString()).LocalDateTime,
                    ServiceTime = item[ServiceTime].ToString(),
                    ShopId = item[ShopId] != null ? Guid.Parse(item[ShopId].ToString()) : Guid.Empty,
                    Title = item[Title] != null ? item[Title].ToString() : string.Empty,
                    VehicleId = item[VehicleId] != null ? Guid.Parse(item[VehicleId].ToString()) : Guid.Empty
                });
            }
        }

        /// <summary>
        /// Workspace for further actions once a batch operation has been completed.
        /// </summary>
        void OnBatchCompleted(CKQueryCursor cursor, NSError operationError, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<Jalvelix.EF.Models.ScheduledService>> source)
        {
            // There are three cases. A new cursor starts another page with a fresh operation. A
            // repeated cursor finishes without calling the base handler. A null cursor means the
            // last page arrived, so the base handles operationError and the source is resolved. In
            // every case the result carries Error.None and the items from GetAllItems.
            if (cursor != null && postCursor != cursor)
            {
                postCursor = cursor;
                CKQueryOperation queryOperation = new CKQueryOperation(cursor);
                ExcecuteQueryOperation(queryOperation, operationQueue, source);
            }
            else if (cursor != null && postCursor == cursor)
            {
                source.TrySetResult(new BagCompletionItem<ScheduledService>() { Error = Enums.Error.None, Items = GetAllItems() });

            }
            else
            {
                base.OnBatchCompleted(operationError);
                source.TrySetResult(new BagCompletionItem<ScheduledService>() { Error = Enums.Error.None, Items = GetAllItems() });
            }
        }

        /// <summary>
        /// Empty or null Description and Title are written as empty strings. The Guid and
        /// LastUpdatedDate values are stored as strings, which OnPostFetched parses back with
        /// Guid.Parse and DateTimeOffset.Parse.
        /// </summary>
        static void SetRecord(ScheduledServiceItem item, CKRecord _Record)
        {
            _Record[Description] = new NSString(string.IsNullOrEmpty(item.Description) ? string.Empty : item.Description);
            _Record[EventAlarmType] = new NSNumber(item.EventAlarmType);
            _Record[IsCompleted] = new NSNumber(item.IsCompleted);
            _Record[IsDeleted] = new NSNumber(item.IsDeleted);
            _Record[ServiceDueDate] = (NSDate)item.ServiceDueDate;
            _Record[ServiceTime] = new NSString(item.ServiceTime.ToString());
            _Record[ShopId] = new NSString(item.ShopId.ToString());
            _Record[Title] = new NSString(string.IsNullOrEmpty(item.Title) ? string.Empty : item.Title);
            _Record[VehicleId] = new NSString(item.VehicleId.ToString());
            _Record[LastUpdatedDate] = new NSString(item.LastUpdatedDate.ToString());
        }
        #endregion

        #region Interface Methods

        public async Task<List<ScheduledService>> GetScheduledServices(DateTimeOffset _LastSyncDate)
        {
            try
            {
                // The list is recreated so the result holds only this query's records and not
                // those of an earlier call.
                _ScheduledServices = new List<ScheduledService>();

                NSOperationQueue _OperationQueue = new NSOperationQueue();
                List<NSPredicate> predicates = new List<NSPredicate>();

                //-- Pull out all the updatable records.
                var _serviceDate = NSDate.FromTimeIntervalSinceReferenceDate((_LastSyncDate.Date - new DateTime(2001, 1, 1)).TotalSeconds);
                // NSDate counts seconds from its reference date, which is why the gap from that
                // date is taken. Using _LastSyncDate.Date drops the time of day, so a sync at
                // 18:30 still matches records due from that day's midnight onward.
                var _serviceDatepredicate = NSPredicate.FromFormat("ServiceDueDate >= %@", _serviceDate);
                predicates.Add(_serviceDatepredicate);
                // The single condition is wrapped in an AND compound, so any further predicates
                // added to the list also have to match.
                NSPredicate compPredicate = NSCompoundPredicate.CreateAndPredicate(predicates.ToArray());

                CKQueryOperation queryOperation = new CKQueryOperation(new CKQuery(RecordType, compPredicate));

                // The zone fetch is awaited first, so a failure there throws into the catch before
                // any query is queued.
                await _Database.FetchRecordZoneAsync(_PetrolJalvelixZone.ZoneID);

                BagCompletionItem<Jalvelix.EF.Models.ScheduledService> _QueryResult;
                var taskCompletionSource = new TaskCompletionSource<BagCompletionItem<Jalvelix.EF.Models.ScheduledService>>();

                ExcecuteQueryOperation(queryOperation, _OperationQueue, taskCompletionSource);

                // This completes only when OnBatchCompleted resolves the source after the final
                // page.
                _QueryResult = await taskCompletionSource.Task;

                _Error = (int)_QueryResult.Error;
                return _QueryResult.Items;                
            }
            catch (Exception _Exp)
            {
                // Any exception returns null instead of an empty list, so callers must tell
                // "failed" apart from "no records".
                ErrorStatus = _Exp.Message;                
                return null;
            }
        }

        public async Task PersistServiceItemToCloudKit(ScheduledServiceItem item)
        {
            await _Database.FetchRecordZoneAsync(_PetrolJalvelixZone.ZoneID);
            #region Save Post Participants

            // Only items that already have a CloudKit ID are updated. An item without one is
            // neither created nor saved.
            if (item.CloudKitID != null)
            {
                var _RecordId = new CKRecordID(item.CloudKitID.ToString(), _PetrolJalvelixZone.ZoneID);

                var _Completion = new TaskCompletionSource<bool>();
                // The fetch and the save are nested callbacks. The completion becomes false when
                // no record comes back, and true only when the save reports no error.
                _Database.FetchRecord(_RecordId, (record, err) => {

                    if (record == null)
                    {
                        if (err != null)
                            ErrorStatus = err.LocalizedDescription;
                        _Completion.TrySetResult(false);
                        return;
                    }

                    SetRecord(item, record);
                    _Database.SaveRecord(record, (savedRecord, saveError) => {
                        if (saveError != null)
                            ErrorStatus = saveError.LocalizedDescription;
                        _Completion.TrySetResult(saveError == null);
                    });

                });
                // The boolean is awaited but not returned, so the caller learns of a failure only
                // through ErrorStatus.
                await _Completion.Task;
            }

            #endregion
        }        
        #endregion
    }
}
