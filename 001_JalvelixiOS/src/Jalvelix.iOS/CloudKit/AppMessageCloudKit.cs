using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CloudKit;
using Foundation;
using Jalvelix.EF.Models;
using Jalvelix.Models;
using Jalvelix.iOS.Enums;
using Jalvelix.iOS.Models;
using Error = Jalvelix.iOS.Enums.Error;

namespace Jalvelix.iOS.CloudKit
{
    /// <summary>
    /// Reads and writes the app's messages in LyricsDatabase, the public database of the app's
    /// container.
    /// </summary>
    public class AppMessageCloudKit : CloudKitBase, Jalvelix.IContracts.IAppMessageCloudKit
    {
        /// <summary> An AppMessageDAL record type. </summary>
        private const string RecordType = "AppMessage";

        /// <summary> An AppMessageDAL Title. Primary key. </summary>
        private const string Title = "Title";

        /// <summary> An AppMessageDAL Message. </summary>
        private const string Message = "Message";

        /// <summary> An AppMessageDAL Notify flag. </summary>
        private const string IsNotify = "IsNotify";

        /// <summary> An AppMessageDAL ReadFlag flag. </summary>
        private const string IsRead = "IsRead";

        /// <summary> An AppMessageDAL to Notify date. </summary>
        private const string NotificationDate = "NotificationDate";

        /// <summary> An AppMessageDAL Content Type. </summary>
        private const string ContentType = "ContentType";

        /// <summary> An AppMessageDAL Last Update Date. </summary>
        private const string LastUpdatedDate = "LastUpdatedDate";

        /// <summary> An AppMessageDAL IsDeleted flag. </summary>
        private const string IsDeleted = "IsDeleted";

        /// <summary>
        /// Filled by OnPostFetched during a query. GetForTransmission replaces it before each
        /// query, so one instance runs one query at a time.
        /// </summary>
        private List<AppMessage> data;

        private List<AppMessage> _Data
        {
            set { this.data = value; }
        }

        private CKQueryCursor postCursor;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppMessageCloudKit"/> class.
        /// </summary>
        public AppMessageCloudKit()
        {}

        /// <summary>
        /// Excecutes the save operation.
        /// </summary>
        /// <param name="_Group">The list of 200 records</param>
        /// <param name="source">The Task Source for awaiting.</param>
        private void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<Error> source)
        {
            // create a new operation so we can change the batch size and how things are run.
            var operation = new CKModifyRecordsOperation(
                _Group.ToArray(), null)
            {
                SavePolicy = CKRecordSavePolicy.IfServerRecordUnchanged,
                LongLived = false
            };

            // record this batches are saved/not.
            operation.ModifyRecordsCompletionHandler = (savedRecords, deletedRecordIds, operationError) =>
            {
                // Completes the source with Success whatever operationError holds.
                this.OnSaveBatchCompleted(savedRecords, deletedRecordIds, operationError, source);
            };

            // so it does not conjest up the own LyricsDatabase.
            operation.Database = this.DB.LyricsDatabase;

            // save the changes started.
            operation.Database.AddOperation(operation);
            // The source is set as soon as the operation is queued, so an awaiting caller resumes
            // before the save ends. The later TrySetResult in OnSaveBatchCompleted leaves this
            // result unchanged.
            source.TrySetResult(Error.Success);
        }

        /// <summary>
        /// Handles the batch completed activities.
        /// </summary>
        /// <param name="savedRecords">The records that were saved.</param>
        /// <param name="deletedRecordIds">The records that were deleted.</param>
        /// <param name="operationError">The error that occured.</param>
        void OnSaveBatchCompleted(
            CKRecord[] savedRecords,
            CKRecordID[] deletedRecordIds,
            NSError operationError, 
            TaskCompletionSource<Error> source)
        {
            source.TrySetResult(Error.Success);
        }
        
        /// <summary>
        /// Executes the query operation. 
        /// </summary>
        /// <param name="queryoperation">Queryoperation.</param>
        public void ExcecuteQueryOperation(
            CKQueryOperation queryoperation,
            NSOperationQueue operationQueue, 
            TaskCompletionSource<BagCompletionItem<Jalvelix.EF.Models.AppMessage>> source)
        {
            // configure the queryoperation
            queryoperation.DesiredKeys = null;
            // DesiredKeys is null, so every field of each record is fetched. Each record is
            // appended to data.
            queryoperation.RecordFetchedHandler = this.OnPostFetched;
            queryoperation.Database = this.DB.LyricsDatabase;

            queryoperation.QueryCompletionHandler = (cursor, operationError) =>
            {
                this.OnBatchCompleted(cursor, operationError, operationQueue, source);
            };
        
            // Follow-up pages come back through OnBatchCompleted with the same queue and source,
            // so the source completes only after the last page.
            operationQueue.AddOperation(queryoperation);
        
        }

        /// <summary>
        /// Called when we get a Post record.
        /// </summary>
        /// <param name="item">Item.</param>
        void OnPostFetched(CKRecord item)
        {
            // The record name must parse as a Guid, or Guid.Parse throws. A missing field makes
            // its cast or unboxing throw. ContentType is held as text and parsed back to an int.
            // LastUpdatedDate is kept as round-trip ("o") text.
            this.data.Add(new AppMessage
            {
                Id = Guid.Parse(item.RecordID.RecordName), Title = (string)(NSString)item.ObjectForKey(AppMessageCloudKit.Title),
                Message = (string)(NSString)item.ObjectForKey(AppMessageCloudKit.Message),
                IsNotify = ((NSNumber)item.ObjectForKey(AppMessageCloudKit.IsNotify)).BoolValue,
                IsRead = ((NSNumber)item.ObjectForKey(AppMessageCloudKit.IsRead)).BoolValue,
                NotificationDate = (DateTime)((NSDate)item.ObjectForKey(AppMessageCloudKit.NotificationDate)),
                ContentType = int.Parse((NSString)item.ObjectForKey(AppMessageCloudKit.ContentType)),
                LastUpdatedDate = ((DateTime)((NSDate)item.ObjectForKey(AppMessageCloudKit.LastUpdatedDate))).ToString("o"),
                IsDeleted = ((NSNumber)item.ObjectForKey(AppMessageCloudKit.IsDeleted)).BoolValue,
                
            });
        }

        /// <summary>
        /// Called when we get a batch of _Data.
        /// </summary>
        /// <param name="cursor">Cursor.</param>
        /// <param name="operationError">Operation error.</param>
        void OnBatchCompleted(
            CKQueryCursor cursor,
            NSError operationError, 
            NSOperationQueue operationQueue, 
            TaskCompletionSource<BagCompletionItem<AppMessage>> source)
        {
            // An error on any page fails the whole fetch, and the messages gathered from earlier
            // pages are dropped.
            if (operationError != null)
            {
                source.TrySetException(new NSErrorException(operationError));
                return;
            }

            postCursor = cursor;

            // A null cursor means this was the last page, so the result's Cursor is always null.
            if (postCursor == null)
            {

                var array = this.data.ToArray();

                var e = Enums.Error.Success;
                var queryOperation = new CKQueryOperation(new CKQuery(new NSPredicate("TRUEPREDICATE"), new CKQuerySortDescriptor[] { }));

                source.TrySetResult(new BagCompletionItem<AppMessage>
                {
                    Items = array.ToList(),
                    Cursor = postCursor,
                    Error = e,
                    Operation = queryOperation 
                });

                return;
            }

            // Fetches the next page from where the cursor left off, appending to the same list.
            this.ExcecuteQueryOperation(new CKQueryOperation(postCursor), operationQueue, source);
        }

        /// <summary>
        /// Sets the record.
        /// </summary>
        /// <returns>The record.</returns>
        /// <param name="item">Item.</param>
        /// <param name="_Record">Record.</param>
        static void SetRecord(AppMessageItem item, CKRecord _Record)
        {
            // Add stores a value for each key. ContentType is written as text to match the
            // int.Parse in OnPostFetched.
            _Record.Add(
                new NSString(AppMessageCloudKit.Title),
                new NSString(item.AppMessage.Title));

            _Record.Add(
                new NSString(AppMessageCloudKit.Message),
                new NSString(item.AppMessage.Message));

            _Record.Add(
                new NSString(AppMessageCloudKit.IsNotify),
                new NSNumber(item.AppMessage.IsNotify));

            _Record.Add(
                new NSString(AppMessageCloudKit.IsRead),
                new NSNumber(item.AppMessage.IsRead));

            _Record.Add(
                new NSString(AppMessageCloudKit.NotificationDate), 
                (NSDate)item.AppMessage.NotificationDate);

            _Record.Add(
                new NSString(AppMessageCloudKit.ContentType),
                new NSString(item.AppMessage.ContentType.ToString()));

            // A LastUpdatedDate that does not parse is stamped with the current time.
            _Record.Add(
                new NSString(AppMessageCloudKit.LastUpdatedDate),
                (NSDate)(DateTime.TryParse(item.AppMessage.LastUpdatedDate, out var lastUpdated) ? lastUpdated : DateTime.Now));

            _Record.Add(
                new NSString(AppMessageCloudKit.IsDeleted),
                new NSNumber(item.AppMessage.IsDeleted));
          
         }

        #region IAppMessageCloudKit

        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<AppMessage>();

        /// <summary>
        /// The app's messages not sent yet: first, those of the public database that this device lacks, which it
        /// keeps from now on.
        /// </summary>
        public async Task<List<AppMessage>> GetForTransmission()
        {
            // Cleared first, so messages from an earlier query are not counted twice.
            _Data = new List<AppMessage>();
            var source = new TaskCompletionSource<BagCompletionItem<AppMessage>>();
            // NSPredicate.FromValue(true) matches every AppMessage record.
            ExcecuteQueryOperation(new CKQueryOperation(new CKQuery(RecordType, NSPredicate.FromValue(true))), new NSOperationQueue(), source);
            var bag = await source.Task;
            // Fetched messages are stored as not sent, so the untransmitted list that follows
            // includes them.
            await _DbContext.Insert(bag.Items, sent: false);
            return await _DbContext.GetUntransmitted<AppMessage>();
        }

        /// <summary>
        /// Sends the messages as this device holds them (read or not), as the sync check names them.
        /// </summary>
        public Task AddItems(List<AppMessageItem> items) => AddEntries(items, "AppMessages");

        public async Task AddEntries(List<AppMessageItem> items, string recordType)
        {
            // One fetch per item, awaited one after another: a list of 200 items makes 200 round
            // trips before the save.
            var records = await NewRecords(DB.LyricsDatabase, items, recordType, item => item.Id, SetRecord);
            var source = new TaskCompletionSource<Error>();
            ExcecuteSaveOperation(records, source);
            await source.Task;
        }

        public Task UpdateTransmittedStatus(List<AppMessage> appMessages) => _DbContext.MarkTransmitted(appMessages);

        #endregion
    }
}
