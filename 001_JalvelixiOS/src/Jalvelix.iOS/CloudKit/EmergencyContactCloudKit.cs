/*
 * Pushes emergency contacts to the public iCloud database in batches and reads them back, keeping
 * the local database in step with what iCloud confirms. Uploads go from UpSyncTableDataAsync or
 * AddEntries into ExcecuteSaveOperation, whose completion callback OnSaveBatchCompleted writes
 * saved records locally, removes deleted ones and completes a TaskCompletionSource the caller
 * awaits. Downloads go through ExcecuteQueryOperation, with OnPostFetched converting each fetched
 * record and OnBatchCompleted handing over the buffer and paging cursor. _FetchedContacts and
 * postCursor are shared between these callbacks, so overlapping queries would mix their records.
 * SetRecord and OnPostFetched are the two directions of the field mapping.
 */
using CloudKit;
using Foundation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.iOS.Enums;
using Jalvelix.iOS.Models;
using Jalvelix.Models;

namespace Jalvelix.iOS.CloudKit
{
    using EmergencyContact = Jalvelix.EF.Models.EmergencyContact;
    using Error = Jalvelix.iOS.Enums.Error;
    using EmergencyContactItem = Jalvelix.Models.EmergencyContactItem;

    public class EmergencyContactCloudKit : CloudKitBase, IContracts.IEmergencyContactCloudKit
    {
        //Table Name
        private const string RecordType = "EmergencyContact";

        //Table Columns
        private const string Name = "Name";
        private const string Phone = "Phone";
        private const string Notes = "Notes";
        private const string LastUpdatedDate = "LastUpdatedDate";
        /// <summary>
        /// ExcecuteSaveOperation reads this flag to send a record to deletion instead of saving it.
        /// </summary>
        private const string IsDeleted = "IsDeleted";

        /// <summary>
        /// Write-only reset: the value is appended to _FetchedContacts, and then the buffer is
        /// emptied if postCursor is null. Assigning an empty list therefore starts fresh for a
        /// first query but keeps earlier pages while a cursor is pending. With no cursor, the
        /// appended items are discarded as well.
        /// </summary>
        private List<EmergencyContact> _Data
        {
            set
            {
                if (_FetchedContacts == null)
                    _FetchedContacts = new List<EmergencyContact>();
                _FetchedContacts.AddRange(value);
                //Reset

                if (postCursor == null)
                {
                    _FetchedContacts = new List<EmergencyContact>();
                }
            }
        }

        /// <summary>
        /// Records gathered by OnPostFetched for the current query; OnBatchCompleted copies them
        /// into the result.
        /// </summary>
        private List<EmergencyContact> _FetchedContacts;
        /// <summary>
        /// Cursor from the last incomplete query batch; null means no more pages, and it also makes
        /// the _Data setter clear the buffer.
        /// </summary>
        private CKQueryCursor postCursor;

        public EmergencyContactCloudKit()
        {
           
        }

        /// <summary>
        /// Sends at most MaxBatchSize items per call and recurses on the rest once a batch
        /// succeeds. With MaxBatchSize + 5 items, the first call saves MaxBatchSize records and the
        /// recursive call saves the last 5. A failed batch stops the recursion.
        /// </summary>
        public async Task UpSyncTableDataAsync(List<EmergencyContactItem> bags)
        {
            var _Group = new List<CKRecord>();
            CKRecord _Record;
            try
            {
                var recordID = await GetRecordZones();

                foreach (var bag in bags.Take(MaxBatchSize))
                {
                    var record = await GetRecord(bag.Id);
                    // An existing record's ID is reused so the save overwrites it. Otherwise the
                    // upper-case Guid becomes the record name in the zone from GetRecordZones, and
                    // OnSaveBatchCompleted later parses it back with Guid.Parse.
                    if (record == null)
                        _Record = new CKRecord(new NSString(RecordType), new CKRecordID(bag.Id.ToString().ToUpper(), recordID.ZoneId));
                    else
                        _Record = new CKRecord(new NSString(RecordType), record.Id);

                    SetRecord(bag, _Record);
                    _Group.Add(_Record);
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop early; the records built so far are still sent below.
                Debug.WriteLine(ex);
            }

            var source = new TaskCompletionSource<Error>();
            // The save completes on CloudKit's side and its callback sets source. If the public
            // database is missing, source faults and the await throws InvalidOperationException.
            ExcecuteSaveOperation(_Group, source);

            //This puts the task system into a wait mega when it goes into this function
            var result = await source.Task;

            if (result == Error.NoError && bags.Count > MaxBatchSize)
            {
                var item = bags.GetRange(MaxBatchSize, bags.Count - MaxBatchSize);
                await this.UpSyncTableDataAsync(item);
            }
        }

        /// <summary>
        /// Splits the group on the IsDeleted flag: flagged records are deleted by ID and the others
        /// are saved. The cast relies on every record carrying IsDeleted, which SetRecord always
        /// sets.
        /// </summary>
        private void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<Error> source)
        {
            var config = new CKOperationConfiguration
            {
                QualityOfService = NSQualityOfService.UserInitiated,
            };

            // SaveAllKeys writes every field, so the server copy takes the local values instead of
            // merging them.
            var operation = new CKModifyRecordsOperation
            {
                RecordsToSave = _Group.Where(I => !((NSNumber)I[IsDeleted]).BoolValue).ToArray(),
                RecordIdsToDelete = _Group.Where(I => ((NSNumber)I[IsDeleted]).BoolValue).Select(I => I.Id).ToArray(),
                SavePolicy = CKRecordSavePolicy.SaveAllKeys,
                Configuration = config,
            };

            operation.Completed = (savedRecords, deletedRecordIds, operationError) =>
            {
                this.OnSaveBatchCompleted(savedRecords, deletedRecordIds, operationError, source);
            };

            if (null != CKPublicDatabase)
            {
                CKPublicDatabase.AddOperation(operation);
            }
            else
            {
                source.TrySetException(new InvalidOperationException("The public iCloud database is not available."));
            }
        }

        /// <summary>
        /// Mirrors what CloudKit confirmed into the local database, then completes source with the
        /// mapped error, even when the operation failed. Records absent from both arrays leave the
        /// local store untouched.
        /// </summary>
        private void OnSaveBatchCompleted(CKRecord[] savedRecords, CKRecordID[] deletedRecordIds, NSError operationError, TaskCompletionSource<Error> source)
        {
            if (savedRecords != null)
                foreach (var savedRecord in savedRecords)
                {
                    // A missing IsDeleted field counts as not deleted.
                    bool deleted = savedRecord[IsDeleted] != null && ((NSNumber)savedRecord[IsDeleted]).BoolValue;
                    if (deleted)
                    {
                        _DbContext.Delete<EmergencyContact>(Guid.Parse(savedRecord.Id.RecordName));
                    }
                    else
                    {
                        var item = new EmergencyContact();
                        item.Id = Guid.Parse(savedRecord.Id.RecordName);
                        item.Name = savedRecord[Name].ToString();
                        item.Phone = savedRecord[Phone].ToString();
                        item.Notes = savedRecord[Notes].ToString();
                        // iCloud holds the date in UTC; this converts it back to local time, the
                        // reverse of SetRecord.
                        item.LastUpdatedDate = GetLocalTimeFromUTC((NSDate)savedRecord[LastUpdatedDate]);

                        this._DbContext.InsertOrReplace(item);
                    }
                }

            // Records sent through RecordIdsToDelete come back here, not in savedRecords.
            if (deletedRecordIds != null)
            {
                foreach (var deleteId in deletedRecordIds)
                    _DbContext.Delete<EmergencyContact>(Guid.Parse(deleteId.RecordName));
            }

            if (operationError != null)
            {
                this.DisplayOptrationErrorInformation(operationError);
                Debug.WriteLine(operationError);
            }

            source.SetResult(GetCloudKitError(operationError));
        }

        /// <summary>
        /// Runs one page of a query: OnPostFetched fills the buffer record by record, and
        /// OnBatchCompleted completes source with the buffer.
        /// </summary>
        public void ExcecuteQueryOperation(CKQueryOperation queryoperation, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<EmergencyContact>> source)
        {
            // Clears the buffer unless a cursor from the previous page is pending; in that case
            // this page is appended to the earlier ones.
            _Data = new List<EmergencyContact>();

            queryoperation.RecordFetched = this.OnPostFetched;

            queryoperation.Completed = (cursor, operationError) =>
            {
                this.OnBatchCompleted(cursor, operationError, operationQueue, source);
            };

            if (CKPublicDatabase != null)
            {
                CKPublicDatabase.AddOperation(queryoperation);
            }
        }

        /// <summary>
        /// Each field is read with ToString, so a missing field would throw. SetRecord writes a
        /// single space for null text, so records written by this class always carry all fields.
        /// </summary>
        private void OnPostFetched(CKRecord item)
        {
            this._FetchedContacts.Add(new EmergencyContact
            {
                Id = Guid.Parse(item.Id.RecordName),
                Name = item[Name].ToString(),
                Phone = item[Phone].ToString(),
                Notes = item[Notes].ToString(),
                LastUpdatedDate = GetLocalTimeFromUTC((NSDate)item[LastUpdatedDate])
            });
        }

        private void OnBatchCompleted(CKQueryCursor cursor, NSError operationError, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<EmergencyContact>> source)
        {
            // Errors are only logged here; the caller sees them through the Error of the
            // completion item.
            if (operationError != null)
            {
                string reason = null;
                string suggestion = null;
                string domain = null;

                var _Description = operationError.LocalizedDescription != null ? operationError.LocalizedDescription : null;
                var _ErrorString = operationError.Description != null ? operationError.Description : null;
                // A code of zero or below is shown as absent.
                var _Code = operationError.Code > 0 ? operationError.Code.ToString() : null;

                if (operationError.UserInfo != null && operationError.UserInfo.Count > 0)
                {
                    reason = operationError.UserInfo.ContainsKey(NSError.LocalizedFailureReasonErrorKey) ? (NSString)operationError.UserInfo[NSError.LocalizedFailureReasonErrorKey] : null;
                    suggestion = operationError.UserInfo.ContainsKey(NSError.LocalizedRecoverySuggestionErrorKey) ? (NSString)operationError.UserInfo[NSError.LocalizedRecoverySuggestionErrorKey] : null;
                    domain = operationError.Domain.ToString();
                }

                //Message for Application debugging
                var dev_message = String.Format("Error Code: \n{0} \n\n", this.FormatString(_Code));
                dev_message += String.Format("Domain: \n{0} \n\n", this.FormatString(domain));
                dev_message += string.Format("Local Description: \n{0} \n\n", this.FormatString(_Description));
                dev_message += String.Format("Error String: \n{0} \n\n", this.FormatString(_ErrorString));
                dev_message += string.Format("Reason: \n{0} \n\n", this.FormatString(reason));
                dev_message += String.Format("Suggestion: \n{0} ", this.FormatString(suggestion));

                Debug.WriteLine(dev_message);
            }

            // A null cursor means the query returned its last page.
            var isComplete = cursor == null;

            if (!isComplete)
            {
                postCursor = cursor;
            }
            else
            {
                this.postCursor = null;
            }

            // Items is a copy, so later buffer resets do not change what the caller received.
            var completionItem = new BagCompletionItem<EmergencyContact>
            {
                Items = _FetchedContacts.ToList(),
                Count = _FetchedContacts.Count,
                IsCompleted = isComplete,
                Error = GetCloudKitError(operationError)
            };

            // The queue is disposed once the page completes, so each page needs its own queue.
            operationQueue.Dispose();

            source.SetResult(completionItem);
        }

        /// <summary>
        /// Fills the five stored fields. Null text becomes a single space, so an item with null
        /// Notes reads back with Notes equal to " ".
        /// </summary>
        private static void SetRecord(EmergencyContactItem item, CKRecord _Record)
        {
            _Record[Notes] = new NSString(item.Notes != null ? item.Notes : " ");
            _Record[Phone] = new NSString(item.Phone != null ? item.Phone : " ");
            _Record[Name] = new NSString(item.Name != null ? item.Name : " ");
            _Record[LastUpdatedDate] = getUTCDateFromLocalTime(item.LastUpdatedDate);
            _Record[IsDeleted] = getBoolNumberFrom(item.IsDeleted);
        }

        #region The members its first part calls

        /// <summary>
        /// The contact's record in iCloud, if there is one.
        /// </summary>
        private async Task<CKRecord> GetRecord(Guid id)
        {
            var source = new TaskCompletionSource<CKRecord>();
            // The error argument is ignored: a failed or missing fetch completes with a null
            // record, which UpSyncTableDataAsync treats as a new record.
            CKPublicDatabase.FetchRecord(new CKRecordID(id.ToString().ToUpper(), RecordZoneId), (record, error) => source.TrySetResult(record));
            return await source.Task;
        }

        #endregion

        #region IEmergencyContactCloudKit (the iCloud sync)

        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<EmergencyContact>();

        public Task<List<EmergencyContact>> GetForTransmission() => _DbContext.GetUntransmitted<EmergencyContact>();

        public Task UpdateTransmittedStatus(List<EmergencyContact> contacts) => _DbContext.MarkTransmitted(contacts);

        public Task<List<EmergencyContact>> GetData(Jalvelix.EF.Models.EmergencyContactSearchParameters searchParameters) => _DbContext.GetAll<EmergencyContact>();

        /// <summary>
        /// NewRecords builds the records using the Id selector and SetRecord. There is no batch
        /// split here, and any result other than Error.None becomes an exception.
        /// </summary>
        public async Task AddEntries(List<EmergencyContactItem> items, string recordType)
        {
            var records = await NewRecords(CKPublicDatabase, items, recordType, item => item.Id, SetRecord);
            var source = new TaskCompletionSource<Error>();
            ExcecuteSaveOperation(records, source);
            if (await source.Task != Error.None)
                throw new InvalidOperationException("iCloud did not save the emergency contacts.");
        }

        public async Task<List<EmergencyContactItem>> getNewItemsFromCloudkit(string recordType)
        {
            // Clearing the cursor first makes the _Data assignment in ExcecuteQueryOperation empty
            // the buffer, so records from an earlier query do not carry over.
            postCursor = null;
            var source = new TaskCompletionSource<BagCompletionItem<EmergencyContact>>();
            // The always-true predicate matches every record of recordType; only the single page
            // awaited here is converted.
            ExcecuteQueryOperation(new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))), new NSOperationQueue(), source);
            var bag = await source.Task;
            return bag.Items.Select(c => new EmergencyContactItem(c)).ToList();
        }

        /// <summary>
        /// Apply receives each item as an EF entity along with Sent, which gives the form the
        /// contact takes after passing through iCloud.
        /// </summary>
        public Task UpdateEntries(List<EmergencyContactItem> items) => _DbContext.Apply(items.Select(i => i.ToEF()), Sent);

        public Task InsertEntries(List<EmergencyContact> entities) => _DbContext.Insert(entities);

        /// <summary>
        /// The contact as iCloud holds it once this device has sent it.
        /// </summary>
        private EmergencyContact Sent(EmergencyContact contact)
        {
            // The contact goes through SetRecord and then OnPostFetched, so the result matches a
            // fetched copy: null text becomes a single space and the date passes through UTC and
            // back. The fetch buffer is swapped out and then restored, so a query in progress
            // keeps its records.
            var record = new CKRecord(new NSString(RecordType), new CKRecordID(contact.Id.ToString().ToUpper(), RecordZoneId));
            SetRecord(new EmergencyContactItem(contact), record);
            var fetched = _FetchedContacts;
            _FetchedContacts = new List<EmergencyContact>();
            OnPostFetched(record);
            var sent = _FetchedContacts[0];
            _FetchedContacts = fetched;
            return sent;
        }

        #endregion
    }
}
