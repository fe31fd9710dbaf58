/*
 * Moves insurance companies between the local database and a CloudKit record type in the private
 * database, and maps each record's fields to and from the entity. Uploads go through NewRecords
 * and SetRecord, then one batch save whose outcome is handed back through a TaskCompletionSource.
 * Downloads run a query that fetches every record and follows cursors page by page. OnPostFetched
 * appends each page's results to the shared _data list. Sent reuses the same write and read
 * mapping, so a local copy can match what the server would hold. The calls that use _data must not
 * overlap.
 */
using CloudKit;
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.iOS.CloudKit;
using Jalvelix.iOS.Enums;
using Jalvelix.iOS.Extensions;
using Jalvelix.iOS.Models;
using Jalvelix.IoC;
using Jalvelix.Models;

namespace Jalvelix.iOS.CloudKit
{
    public class InsuranceCompanyCloudKit : CloudKitBase, Jalvelix.IContracts.IInsuranceCompanyCloudKit
    {
        const string RecordType = "InsuranceCompany";
        const string Name = "Name";
        const string PolicyNumber = "PolicyNumber";
        const string Phone = "Phone";
        const string Website = "Website";
        const string Address = "Address";
        const string LastUpdatedDate = "LastUpdatedDate";
        const string IsDeleted = "IsDeleted";
        /// <summary>
        /// Collects companies as query pages arrive; getNewItemsFromCloudkit resets it before each
        /// fetch, and Sent swaps it out temporarily.
        /// </summary>
        List<InsuranceCompany> _data;
        CKQueryCursor postCursor;
        List<InsuranceCompany> _Data
        {
            set
            {
                _data = value;
            }
        }

        public InsuranceCompanyCloudKit()
        {
        }


        /// <summary>
        /// Saves all records in one non-atomic batch, so records can succeed or fail individually.
        /// IfServerRecordUnchanged rejects a record whose server copy changed since it was fetched.
        /// Either way, only the overall operation error reaches the source.
        /// </summary>
        void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<Error> source)
        {
            //Create our batch save operation
            var modifyOperation = new CKModifyRecordsOperation()
            {
                QualityOfService = NSQualityOfService.UserInitiated,
                AtomicForSave = false,
                SavePolicy = CKRecordSavePolicy.IfServerRecordUnchanged,
                RecordsToSave = _Group.ToArray()
            };
            modifyOperation.SavedRecordsDelegate = (r, e) =>
            {
            };
            modifyOperation.ModifyRecordsCompletionBlock = (savedRecords, deletedRecordIds, operationError) => OnSaveBatchCompleted(savedRecords, deletedRecordIds, operationError, source);
            var db = CloudKitConfig._Container.PrivateCloudDatabase;
            db.AddOperation(modifyOperation);

        }


        /// <summary>
        /// Collapses the batch outcome to None or Error, because AddEntries only needs to know
        /// whether to throw.
        /// </summary>
        void OnSaveBatchCompleted(CKRecord[] savedRecords, CKRecordID[] deletedRecordIds, NSError operationError, TaskCompletionSource<Error> source)
        {
            if (operationError == null)
            {
                source.SetResult(Enums.Error.None);
            }
            else
            {
                source.SetResult(Enums.Error.Error);
            }
        }

        /// <summary>
        /// Also called again by OnBatchCompleted for each further page, always with the same queue
        /// and source, so the source is completed only once, after the last page or the first
        /// error.
        /// </summary>
        public void ExcecuteQueryOperation(CKQueryOperation queryoperation, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<InsuranceCompany>> source)
        {
            queryoperation.RecordFetchedDelegate = (item) =>
            {
                OnPostFetched(item);
            };
            queryoperation.QueryCompletionDelegate = (cursor, operationError) =>
            {
                OnBatchCompleted(cursor, operationError, operationQueue, source);
            };
            operationQueue.AddOperation(queryoperation);
        }

        /// <summary>
        /// Turns one fetched record into an entity and appends it to _data. Optional fields are
        /// copied only when present, so missing ones keep the entity's defaults.
        /// </summary>
        void OnPostFetched(CKRecord item)
        {
            
            var i = new InsuranceCompany();
            if (item[Name] != null)
                i.Name = ((NSString)item[Name]);
            if (item[PolicyNumber] != null)
                i.PolicyNumber = ((NSString)item[PolicyNumber]);
            if (item[Phone] != null)
                i.Phone = ((NSString)item[Phone]);
            if (item[Website] != null)
                i.Website = ((NSString)item[Website]);
            if (item[Address] != null)
                i.Address = ((NSString)item[Address]);
            if (item[IsDeleted] != null)
                i.IsDeleted = (bool)((NSNumber)item[IsDeleted]);

            // Assign the date the record was updated on the server
            i.LastUpdatedDate = DateTimeHelper.ToUTCDateTime(((NSDate)item[LastUpdatedDate]).ToDateTime());
            // The record name must be a GUID string. Sent builds it from an uppercase GUID, which
            // Guid.Parse accepts.
            i.Id = Guid.Parse(item.RecordID.RecordName);
            _data.Add(i);
             
        }

        /// <summary>
        /// An error still returns the companies gathered from earlier pages, but flagged as Error,
        /// so callers treat the whole fetch as failed.
        /// </summary>
        void OnBatchCompleted(CKQueryCursor cursor, NSError operationError, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<InsuranceCompany>> source)
        {
            postCursor = cursor;
            if (operationError != null)
            {
                source.SetResult(new BagCompletionItem<InsuranceCompany>()
                {
                    _Items = _data.ToList(),
                    CloudKitStatusCode = Enums.Error.Error
                }) ;
            }
            else
            {
                // If cursor exist, we need to create a operation and continue the query
                if (cursor != null)
                {
                    // For example, with three pages the source stays pending through two
                    // continuations and is set after the third page returns a null cursor.
                    ExcecuteQueryOperation(new CKQueryOperation((CKQueryCursor)cursor), operationQueue, source);
                }
                else
                {

                    source.SetResult(new BagCompletionItem<InsuranceCompany>()
                    {
                        _Items = _data.ToList(),
                        CloudKitStatusCode = Enums.Error.None
                    });
                }
            }

        }

        /// <summary>
        /// Writes every field, including IsDeleted, so a deletion is uploaded as a flagged record
        /// rather than a removed one.
        /// </summary>
        static void SetRecord(InsuranceCompanyItem item, CKRecord _Record)
        {
            _Record[Name] = NSString.FromObject(item.InsuranceCompany.Name);
            _Record[PolicyNumber] = NSString.FromObject(item.InsuranceCompany.PolicyNumber);

            _Record[Phone] = NSString.FromObject(item.InsuranceCompany.Phone);
            _Record[Website] = NSString.FromObject(item.InsuranceCompany.Website);
            _Record[Address] = NSString.FromObject(item.InsuranceCompany.Address);
            _Record[LastUpdatedDate] = NSDate.FromDateTime(DateTimeHelper.ToLocalDateTime(item.InsuranceCompany.LastUpdatedDate));
            _Record[IsDeleted] = NSNumber.FromBoolean(item.InsuranceCompany.IsDeleted);
        }

        #region IInsuranceCompanyCloudKit

        public async Task SaveInsuranceCompany(InsuranceCompanyItem insuranceCompany)
        {
            await SaveInsuranceCompanies(new List<InsuranceCompanyItem> { insuranceCompany });
        }

        /// <summary>
        /// The companies are marked transmitted only after AddEntries returns; if the save throws,
        /// they stay untransmitted and will be counted again by GetUntransmittedCount.
        /// </summary>
        public async Task SaveInsuranceCompanies(List<InsuranceCompanyItem> insuranceCompanies)
        {
            await AddEntries(insuranceCompanies, RecordType);
            await UpdateTransmittedStatus(insuranceCompanies.Select(i => i.ToEF()).ToList());
        }

        /// <summary>
        /// Returns every server record, including those flagged IsDeleted, as entities.
        /// </summary>
        public async Task<List<InsuranceCompany>> GetInsuranceCompanyRecords()
        {
            return (await getNewItemsFromCloudkit(RecordType)).Select(i => i.ToEF()).ToList();
        }

        public async Task PurgeRecord(Guid id)
        {
            await DeleteRecordAsync(CloudKitConfig._Container.PrivateCloudDatabase, id);
        }

        #endregion

        #region iCloud sync

        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<InsuranceCompany>();

        public Task<List<InsuranceCompany>> GetForTransmission() => _DbContext.GetUntransmitted<InsuranceCompany>();

        public Task UpdateTransmittedStatus(List<InsuranceCompany> insuranceCompanies) => _DbContext.MarkTransmitted(insuranceCompanies);

        public Task<List<InsuranceCompany>> GetData(InsuranceCompanySearchParameters searchParameters) => _DbContext.GetAll<InsuranceCompany>();

        /// <summary>
        /// NewRecords builds one record per item keyed by item.Id and fills it with SetRecord. The
        /// batch is then awaited, and any failure becomes an exception.
        /// </summary>
        public async Task AddEntries(List<InsuranceCompanyItem> items, string recordType)
        {
            var records = await NewRecords(CloudKitConfig._Container.PrivateCloudDatabase, items, recordType, item => item.Id, SetRecord);
            var source = new TaskCompletionSource<Error>();
            ExcecuteSaveOperation(records, source);
            if (await source.Task != Error.None)
                throw new InvalidOperationException("iCloud did not save the insurance companies.");
        }

        /// <summary>
        /// The query predicate is always true, so every record of the type in RecordZoneId is
        /// fetched. Each call also uses its own operation queue.
        /// </summary>
        public async Task<List<InsuranceCompanyItem>> getNewItemsFromCloudkit(string recordType)
        {
            _Data = new List<InsuranceCompany>();
            var source = new TaskCompletionSource<BagCompletionItem<InsuranceCompany>>();
            ExcecuteQueryOperation(new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))) { ZoneId = RecordZoneId }, new NSOperationQueue(), source);
            var bag = await source.Task;
            // A failed fetch throws instead of returning the partial list carried in the bag.
            if (bag.CloudKitStatusCode != Error.None)
                throw new InvalidOperationException("iCloud did not return the insurance companies.");
            return bag.Items.Select(i => new InsuranceCompanyItem(i)).ToList();
        }

        /// <summary>
        /// Each entity is passed to Apply together with Sent, which gives the form the entity takes
        /// after a round trip through iCloud.
        /// </summary>
        public Task UpdateEntries(List<InsuranceCompanyItem> items) => _DbContext.Apply(items.Select(i => i.ToEF()), Sent);

        public Task InsertEntries(List<InsuranceCompany> entities) => _DbContext.Insert(entities);

        /// <summary>
        /// The insurance company as iCloud holds it once this device has sent it.
        /// </summary>
        InsuranceCompany Sent(InsuranceCompany insuranceCompany)
        {
            // The record is never saved. It only exists so the entity can pass through SetRecord
            // and OnPostFetched, for example putting LastUpdatedDate through the local-time and
            // UTC conversions.
            var record = new CKRecord(RecordType, new CKRecordID(insuranceCompany.Id.ToString().ToUpper(), RecordZoneId));
            SetRecord(new InsuranceCompanyItem(insuranceCompany), record);
            // OnPostFetched always appends to _data, so the current list is set aside and restored
            // afterwards. This keeps any fetched companies intact and leaves exactly one entry, at
            // index 0, for this conversion.
            var fetched = _data;
            _data = new List<InsuranceCompany>();
            OnPostFetched(record);
            var sent = _data[0];
            _data = fetched;
            return sent;
        }

        #endregion
    }
}
