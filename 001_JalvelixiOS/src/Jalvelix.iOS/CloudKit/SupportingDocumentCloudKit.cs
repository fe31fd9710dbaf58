/*
 * Syncs supporting documents between the local database and a CloudKit database. For uploads,
 * AddEntries first loads any file bytes that are missing. SetRecord then turns each item into a
 * record, and the records are saved in batches, each batch awaited before the next.
 * SaveDocumentsAsync marks the rows transmitted once every batch has been saved. For downloads,
 * getNewItemsFromCloudkit runs a query over the record zone, and its batches of 15 are chained by
 * cursor. OnPostFetched collects each record into the shared _FetchedDocuments list, which
 * InsertEntries later reads to write the downloaded files. Callback-based CloudKit operations are
 * turned into awaitable tasks through TaskCompletionSource.
 */
using CloudKit;
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvelix.iOS.Helpers;
using Jalvelix.iOS.Models;
using System.Threading.Tasks;
using Models = Jalvelix.Models;
using Jalvelix.Models;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;

namespace Jalvelix.iOS.CloudKit
{
    public class SupportingDocumentCloudKit : CloudKitBase, ISupportingDocumentCloudKit
    {
        /// <summary>
        /// These field keys are shared by SetRecord when writing and OnPostFetched when reading, so
        /// renaming one stops older records from being read back.
        /// </summary>
        const string ParentRecordType = "Maintenance";
        const string RecordType = "SupportingDocument";
        const string Name = "Name";
        const string FolderName = "FolderName";
        const string FileName = "FileName";
        const string FileExtension = "FileExtension";
        const string MaintenanceId = "MaintenanceId";
        const string SupportingDocumentBlob = "SupportingDocumentBlob";
        const string CreatedDate = "CreatedDate";
        const string LastUpdatedDate = "LastUpdatedDate";
        const string Maintenance = "Maintenance";

        /// <summary>
        /// OnPostFetched fills this list during getNewItemsFromCloudkit, which replaces it on each
        /// call, and InsertEntries reads it afterwards; overlapping fetches would write into the
        /// same list.
        /// </summary>
        List<DocumentItem> _FetchedDocuments;
        CKQueryCursor postCursor;
        /// <summary>
        /// Set when the last query batch completes, and checked by getNewItemsFromCloudkit after
        /// its awaited source finishes.
        /// </summary>
        NSError queryError;

        new List<DocumentItem> _Data
        {
            set
            {

            }
        }


        public SupportingDocumentCloudKit() : base() { }



        /// <summary>
        /// Wraps the items in a BackgroundTaskOperation tied to a background task id from the
        /// default container, and queues it on OperationQueue.
        /// </summary>
        public void SaveDocumentBackgroundTask(List<DocumentItem> items)
        {
            var _TaskIdentifier = CKContainer.DefaultContainer.StartBackgroundTask("BackgroundTask", "Backup", 120, proceedBackgroundHandler: () =>
            { });
            var _TaskOperation = new BackgroundTaskOperation(CKContainer.DefaultContainer, _TaskIdentifier, items);
            _TaskOperation.BeginTaskCompleted += _TaskOperation_BeginTaskCompleted;
            OperationQueue.AddOperation(_TaskOperation);
        }

        void _TaskOperation_BeginTaskCompleted(object sender, CompletedTaskEventArgs e)
        {
            
        }

        void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<LocalizedError> source)
        {
            CKModifyRecordsOperation _Operation = new CKModifyRecordsOperation(null, recordIdsToDelete: null);
            // With this policy, a record whose server copy changed since it was fetched is
            // rejected rather than overwritten, so that batch reports an error.
            _Operation.SavePolicy = CKRecordSavePolicy.IfServerRecordUnchanged;
            _Operation.ModifyRecordsCompletionHandler = (saved, ids, error) => OnSaveBatchCompleted(saved, ids, error, source);

            _Operation.RecordsToSave = _Group.ToArray();
            Database.AddOperation(_Operation);
        }

        void OnSaveBatchCompleted(CKRecord[] savedRecords, CKRecordID[] deletedRecordIds, NSError operationError, TaskCompletionSource<LocalizedError> source)
        {
            // The error is null on success; AddEntries checks IsError on the wrapper.
            source.SetResult(new LocalizedError(operationError));
        }

        public void ExcecuteQueryOperation(CKQueryOperation queryoperation, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<DocumentItem>> source)
        {
            queryoperation.RecordFetchedHandler = record => OnPostFetched(record);
            queryoperation.QueryCompletionHandler = (cursor, error) => OnBatchCompleted(cursor, error, operationQueue, source);
            // Each batch brings at most 15 records, and the rest are reached through the cursor in
            // OnBatchCompleted.
            queryoperation.ResultsLimit = 15;

            Database.AddOperation(queryoperation);
        }

        async void OnPostFetched(CKRecord item)
        {
            var record = new DocumentItem();
            record.Name = item.ValueForKey((NSString)Name)?.ToString();
            // The record name must be a GUID string, or Guid.Parse throws.
            record.RecordId = Guid.Parse(item.RecordID.RecordName);
            record.RelativePath = item.ValueForKey((NSString)FolderName)?.ToString();
            record.FileName = item.ValueForKey((NSString)FileName)?.ToString();
            record.FileExtension = item.ValueForKey((NSString)FileExtension)?.ToString();
            // SetRecord writes an empty string when there is no maintenance id; TryParse fails on
            // it, so the result is null.
            record.MaintenanceId = Guid.TryParse(item.ValueForKey((NSString)MaintenanceId)?.ToString(), out var maintenanceId) ? maintenanceId : (Guid?)null;
            // Dates were stored as DateTime.ToString text, so parsing them back depends on a
            // compatible culture, and a missing field passes null and throws.
            record.CreatedDate = DateTime.Parse(item.ValueForKey((NSString)CreatedDate)?.ToString());
            record.LastUpdatedDate = DateTime.Parse(item.ValueForKey((NSString)LastUpdatedDate)?.ToString());
            if (item.ValueForKey((NSString)SupportingDocumentBlob) != null)
            {
                NSObject o = item.ObjectForKey((NSString)SupportingDocumentBlob);
                NSUrl url = (o as CKAsset)?.FileUrl;
                if (url != null)
                {
                    NSError _Error = null;
                    // The whole asset file is read into memory.
                    byte[] urlArray = NSData.FromUrl(url, NSDataReadingOptions.Uncached, out _Error).ToArray();
                    record.SupportingDocumentBlob = urlArray;
                }
            }
            record.IsModified = false;

            _FetchedDocuments.Add(record);
        }

        void OnBatchCompleted(CKQueryCursor cursor, NSError operationError, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<DocumentItem>> source)
        {
            if (cursor != null)
            {
                // A cursor means more results remain; the continuation reuses the same handlers
                // and source, so the awaiting caller resumes only after the final batch.
                postCursor = cursor;

                CKQueryOperation op = new CKQueryOperation(postCursor);
                ExcecuteQueryOperation(op, operationQueue, source);
            }
            else
            {
                // The error is recorded only when no cursor came back.
                queryError = operationError;
                source.SetResult(new BagCompletionItem<DocumentItem>(operationError));
            }
        }

        void SetRecord(DocumentItem document, CKRecord _Record)
        {
            var downloadsPath = NSSearchPath.GetDirectories(NSSearchPathDirectory.DocumentDirectory, NSSearchPathDomain.User);
            string path = downloadsPath[0];

            if (document.SupportingDocumentBlob != null && document.SupportingDocumentBlob.Length > 0)
            {
                // For example, with FileName "Report" and FileExtension ".PDF", the file ends up
                // at Documents/<id>/sd_<recordid>/report.pdf, every part lowercased.
                path = System.IO.Path.Combine(path, document.Id.ToString().ToLower());
                path = System.IO.Path.Combine(path, ("SD_" + document.RecordId.ToString()).ToLower());
                path = System.IO.Path.Combine(path, (document.FileName + document.FileExtension).ToLower());
                // The directory is created only when missing, and WriteAllBytes overwrites any
                // existing file.
                if (!System.IO.File.Exists(path))
                {
                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(path)))
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                }
                System.IO.File.WriteAllBytes(path, document.SupportingDocumentBlob);

            }


            // Null strings are stored as empty strings, which OnPostFetched reads back as empty
            // text, or as a null MaintenanceId.
            _Record[Id] = new NSString(document.Id.ToString());
            _Record[Name] = new NSString((document.Name == null) ? "" : document.Name);
            _Record[FolderName] = new NSString((document.RelativePath == null) ? "" : document.RelativePath);
            _Record[FileName] = new NSString((document.FileName == null) ? "" : document.FileName);
            _Record[FileExtension] = new NSString((document.FileExtension == null) ? "" : document.FileExtension);
            _Record[MaintenanceId] = new NSString((document.MaintenanceId == null) ? "" : document.MaintenanceId.ToString());
            NSUrl url = new NSUrl(path, false);
            _Record[SupportingDocumentBlob] = new CKAsset(url);
            // Dates are saved as their ToString text, and OnPostFetched parses that text back.
            _Record[CreatedDate] = new NSString((document.CreatedDate == null) ? "" : document.CreatedDate.ToString());
            _Record[LastUpdatedDate] = new NSString((document.LastUpdatedDate == null) ? "" : document.LastUpdatedDate.ToString());
        }


        #region ISupportingDocumentCloudKit

        public async Task SaveDocumentsAsync(IEnumerable<DocumentItem> documents)
        {
            // If a batch fails, AddEntries throws and no document is marked transmitted, including
            // those in batches already saved.
            var items = documents.ToList();
            await AddEntries(items, RecordType);
            await UpdateTransmittedStatus(items.Select(d => d.ToEF()).ToList());
        }

        public Task<List<DocumentItem>> GetDocumentRecords() => getNewItemsFromCloudkit(RecordType);

        public async Task PurgeRecord(Guid id)
        {
            await DeleteRecordAsync(Database, id);
        }

        #endregion

        #region iCloud sync

        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<SupportingDocument>();

        /// <summary>
        /// The documents not sent yet; AddEntries reads their files.
        /// </summary>
        public async Task<List<DocumentItem>> GetForTransmission()
        {
            return (await _DbContext.GetUntransmitted<SupportingDocument>()).Select(d => new DocumentItem(d)).ToList();
        }

        /// <summary>
        /// The conversion is done in memory and returned as an already completed task.
        /// </summary>
        public Task<List<SupportingDocument>> GetEntityFromUries(List<DocumentItem> items) => Task.FromResult(items.Select(i => i.ToEF()).ToList());

        public Task UpdateTransmittedStatus(List<SupportingDocument> documents) => _DbContext.MarkTransmitted(documents);

        public Task<List<SupportingDocument>> GetData(SupportingDocumentSearchParameters searchParameters) => _DbContext.GetAll<SupportingDocument>();

        public async Task AddEntries(List<DocumentItem> items, string recordType)
        {
            // Blobs that are already present are kept, and items whose FilePath file does not
            // exist go on without one.
            foreach (var item in items.Where(i => i.SupportingDocumentBlob == null && System.IO.File.Exists(i.FilePath)))
                item.SupportingDocumentBlob = System.IO.File.ReadAllBytes(item.FilePath);
            // NewRecords belongs to the base class; it is given each item's Id as the key and
            // SetRecord to fill in the fields.
            var records = await NewRecords(Database, items, recordType, item => item.Id, SetRecord);
            // Batches are sent one at a time, each awaited before the next starts. The first
            // failing batch throws, leaving later batches unsent while earlier ones stay saved.
            // With a batch size of 100, 250 records go as batches of 100, 100 and 50.
            foreach (var group in records.Chunk(MaxBatchSize))
            {
                var source = new TaskCompletionSource<LocalizedError>();
                ExcecuteSaveOperation(group.ToList(), source);
                var result = await source.Task;
                if (result.IsError)
                    throw new InvalidOperationException(result.Error.LocalizedDescription);
            }
        }

        public async Task<List<DocumentItem>> getNewItemsFromCloudkit(string recordType)
        {
            // Resets the shared state so that each fetch starts empty.
            _FetchedDocuments = new List<DocumentItem>();
            postCursor = null;
            queryError = null;
            var source = new TaskCompletionSource<BagCompletionItem<DocumentItem>>();
            // A true predicate matches every record of this type in RecordZoneId; the new
            // NSOperationQueue is only passed along between batches.
            ExcecuteQueryOperation(new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))) { ZoneId = RecordZoneId }, new NSOperationQueue(), source);
            await source.Task;
            if (queryError != null)
                throw new InvalidOperationException(queryError.LocalizedDescription);
            // Returns a copy, so changes the caller makes do not reach the list kept for
            // InsertEntries.
            return _FetchedDocuments.ToList();
        }

        public Task UpdateEntries(List<DocumentItem> items) => _DbContext.Apply(items.Select(i => i.ToEF()), Sent);

        /// <summary>
        /// Adds the documents, and their files where iCloud handed them on.
        /// </summary>
        public async Task InsertEntries(List<SupportingDocument> entities)
        {
            // Files come only from the list left by the last getNewItemsFromCloudkit, matched on
            // Id; if no fetch has run, no file is written.
            foreach (var item in (_FetchedDocuments ?? new List<DocumentItem>()).Where(i => i.SupportingDocumentBlob != null && entities.Any(e => e.Id == i.Id)))
            {
                // Unlike the Documents path used by SetRecord, downloaded files go under
                // LocalFileName in the app data directory.
                var path = System.IO.Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, item.LocalFileName);
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                System.IO.File.WriteAllBytes(path, item.SupportingDocumentBlob);
            }
            // The rows are inserted only after their files are written.
            await _DbContext.Insert(entities);
        }

        /// <summary>
        /// The document as iCloud holds it once this device has sent it: the values its record carries.
        /// </summary>
        SupportingDocument Sent(SupportingDocument document)
        {
            // Dates go through ToString and Parse, as in SetRecord and OnPostFetched, so they lose
            // whatever the text format leaves out; with the default format, a time carrying 750
            // milliseconds comes back with 0.
            return new SupportingDocument
            {
                Id = document.Id,
                Name = document.Name,
                FolderName = document.FolderName,
                FileName = document.FileName,
                Extension = document.Extension,
                MaintenanceId = document.MaintenanceId,
                CreatedDate = DateTime.Parse(document.CreatedDate.ToString()),
                LastUpdatedDate = DateTime.Parse(document.LastUpdatedDate.ToString()),
            };
        }

        #endregion
    }
}
