/*
 * Moves expense records between the local database and a CloudKit zone, converting each expense to
 * and from a record with the field keys declared below. Saving builds records through the base
 * class's NewRecords, submits them in one modify operation, and awaits a TaskCompletionSource that
 * the completion handler resolves; only a successful save marks the expenses as transmitted.
 * Fetching resets the shared expenses list, runs a match-all query in RecordZoneId, appends each
 * fetched record to that list, and follows cursors until the final batch resolves the source. Sent
 * reuses the write and read mappings to show what an expense looks like after such a round trip.
 */
using System;
using System.Collections.Generic;
using CloudKit;
using Jalvelix.Models;
using Jalvelix.iOS.Models;
using EI = Jalvelix.EF.Models;
using Jalvelix.IContracts;
using System.Threading.Tasks;
using Jalvelix.iOS.Enums;
using System.Linq;
using Foundation;

namespace Jalvelix.iOS.CloudKit
{
    public class ExpenseCloudKit : CloudKitBase, IExpenseCloudKit
    {
        /// <summary>
        /// The record type name; the other constants are the field keys written by SetRecord and
        /// read by OnPostFetched.
        /// </summary>
        private const string RecordType = "Expense";
        private const string Amount = "Amount";
        private const string Description = "Description";
        private const string CreatedDate = "CreatedDate";
        private const string ExpenseType = "ExpenseType";
        private const string VehicleId = "VehicleId";
        private const string IsSystemGenerated = "IsSystemGenerated";
        private const string LastUpdatedDate = "LastUpdatedDate";
        private const string IsDeleted = "IsDeleted";

        #region properties

        /// <summary>
        /// Collects expenses while a query runs. It is shared by the fetch path and Sent, so Sent
        /// must restore it after use.
        /// </summary>
        private List<EI.Expense> expenses;

        private List<EI.Expense> _Data
        {
            set 
            {
                expenses = value;
            }
        }

        CKQueryCursor postCursor;

        #endregion

        #region public functions

        public ExpenseCloudKit() : base()
        {
            postCursor = null;
        }

        private void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<Error> source)
        {
            var op = new CKModifyRecordsOperation(_Group.ToArray(), null)
            {
                ModifyRecordsCompletionHandler =
                (savedRecords, deletedRecordIds, operationError) => OnSaveBatchCompleted(savedRecords, deletedRecordIds, operationError, source)
            };

            // The handler runs later, so callers must await source.Task rather than the return of
            // this method.
            Database.Add(op);
        }

        void OnSaveBatchCompleted(CKRecord[] savedRecords, CKRecordID[] deletedRecordIds, NSError operationError, TaskCompletionSource<Error> source)
        {
            if (operationError != null)
            {
                // The switch has only a default branch, so every error code is passed to
                // DecodeError and ends the save.
                switch ((CKErrorCode)(Int32)operationError.Code)
                {
                    default:

                        source.SetResult(DecodeError(operationError));
                        break;
                }
                return;
            }

            source.SetResult(Error.None);
        }

        

        public void ExcecuteQueryOperation(CKQueryOperation queryoperation, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<EI.Expense>> source)
        {
            queryoperation.RecordFetchedHandler = OnPostFetched;
            queryoperation.QueryCompletionHandler = (cursor, operationError) => OnBatchCompleted(cursor, operationError, operationQueue, source);

            Database.Add(queryoperation);
        }

        void OnPostFetched(CKRecord item)
        {
            // Each fetched record is appended to this one list, so a paged query gathers all
            // batches together.
            if (expenses == null) expenses = new List<EI.Expense>();

            expenses.Add(new EI.Expense()
            {
                Id = Guid.Parse(item.RecordID.RecordName),
                Amount = decimal.Parse(item[Amount].ToString(), System.Globalization.CultureInfo.InvariantCulture),
                CreatedDate = DateTime.Parse(item[CreatedDate].ToString()),
                Description = item[Description].ToString(),
                ExpenseType = int.Parse(item[ExpenseType].ToString()),
                VehicleId = Guid.Parse(item[VehicleId].ToString()),
                IsSystemGenerated = Coerce(item.ValueForKey(new NSString(IsSystemGenerated))),
                LastUpdatedDate = item[LastUpdatedDate].ToString(),
                IsDeleted = Coerce(item.ValueForKey(new NSString(IsDeleted)))
            });
        }

        void OnBatchCompleted(CKQueryCursor cursor, NSError operationError, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<EI.Expense>> source)
        {
            if (operationError != null)
            {
                switch ((CKErrorCode)(Int32)operationError.Code)
                {

                    default:
                        source.SetResult(new BagCompletionItem<EI.Expense>() { Error = DecodeError(operationError) });
                        break;
                }
                return;
            }

            // A non-null cursor means more results remain: a follow-up operation is started with
            // the same source, which stays unresolved until the last batch.
            if (cursor != null)
            {
                postCursor = cursor;

                var queryoperation = new CKQueryOperation(cursor)
                {
                    DesiredKeys = new string[] { Amount, Description, ExpenseType, VehicleId, CreatedDate, IsSystemGenerated, LastUpdatedDate, IsDeleted }
                };

                ExcecuteQueryOperation(queryoperation, operationQueue, source);
                return;
            }

            // Reached only when no cursor is left, so the result holds the records from every
            // batch.
            source.SetResult(new BagCompletionItem<EI.Expense>() { Result = expenses });
        }

        private static void SetRecord(ExpenseItem item, CKRecord _Record)
        {
            // The decimal amount is written as a double, so any digits a double cannot hold are
            // lost.
            _Record.SetObjectforKey(NSNumber.FromDouble((double)item.Amount), (NSString)Amount);
            _Record.SetObjectforKey(NSNumber.FromInt32(item.ExpenseType), (NSString)ExpenseType);
            _Record.SetObjectforKey(NSNumber.FromBoolean(item.IsSystemGenerated), (NSString)IsSystemGenerated);
            // A null description is stored as a single space and comes back as " ", not null;
            // LastUpdatedDate below is handled the same way.
            _Record.SetObjectforKey(new NSString(item.Description ?? " "), (NSString)Description);
            _Record.SetObjectforKey(new NSString(item.VehicleId.ToString()), (NSString)VehicleId);
            // Converted to UTC before it is stored.
            _Record.SetObjectforKey((NSDate)item.CreatedDate.ToUniversalTime(), (NSString)CreatedDate);
            _Record.SetObjectforKey(new NSString(item.LastUpdatedDate ?? " "), (NSString)LastUpdatedDate);
            _Record.SetObjectforKey(NSNumber.FromBoolean(item.IsDeleted), (NSString)IsDeleted);
        }

        #endregion

        #region IExpenseCloudKit

        public async Task SaveExpense(ExpenseItem expense)
        {
            // A single save takes the same batch path as a list of one.
            await SaveExpenses(new List<ExpenseItem> { expense });
        }

        public async Task SaveExpenses(List<ExpenseItem> expenses)
        {
            await AddEntries(expenses, RecordType);
            // Reached only if AddEntries did not throw, so failed saves stay untransmitted and can
            // be sent again later.
            await UpdateTransmittedStatus(expenses.Select(e => e.ToEF()).ToList());
        }

        public async Task<List<EI.Expense>> GetExpenseRecords()
        {
            return (await getNewItemsFromCloudkit(RecordType)).Select(e => e.ToEF()).ToList();
        }

        public async Task PurgeRecord(Guid id)
        {
            await DeleteRecordAsync(Database, id);
        }

        #endregion

        #region iCloud sync

        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<EI.Expense>();

        public Task<List<EI.Expense>> GetForTransmission() => _DbContext.GetUntransmitted<EI.Expense>();

        public Task UpdateTransmittedStatus(List<EI.Expense> expenses) => _DbContext.MarkTransmitted(expenses);

        public Task<List<EI.Expense>> GetData(EI.ExpenseSearchParameters searchParameters) => _DbContext.GetAll<EI.Expense>();

        public async Task AddEntries(List<ExpenseItem> items, string recordType)
        {
            var records = await NewRecords(Database, items, recordType, item => item.Id, SetRecord);
            var source = new TaskCompletionSource<Error>();
            ExcecuteSaveOperation(records, source);
            // Any result other than Error.None becomes an exception, which stops SaveExpenses
            // before expenses are marked as transmitted.
            if (await source.Task != Error.None)
                throw new InvalidOperationException("iCloud did not save the expenses.");
        }

        public async Task<List<ExpenseItem>> getNewItemsFromCloudkit(string recordType)
        {
            // Clears results left over from an earlier fetch before the new query begins filling
            // the list.
            _Data = new List<EI.Expense>();
            var source = new TaskCompletionSource<BagCompletionItem<EI.Expense>>();
            // A predicate of true matches every expense record in the zone; the first operation
            // sets no DesiredKeys, so it returns all fields.
            ExcecuteQueryOperation(new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))) { ZoneId = RecordZoneId }, new NSOperationQueue(), source);
            var bag = await source.Task;
            if (bag.Error != Error.None)
                throw new InvalidOperationException($"iCloud did not return the expenses: {bag.Error}");
            return bag.Items.Select(e => new ExpenseItem(e)).ToList();
        }

        /// <summary>
        /// Apply is given Sent, which yields each expense as it reads back after being written to a
        /// record.
        /// </summary>
        public Task UpdateEntries(List<ExpenseItem> items) => _DbContext.Apply(items.Select(i => i.ToEF()), Sent);

        public Task InsertEntries(List<EI.Expense> entities) => _DbContext.Insert(entities);

        /// <summary>
        /// The expense as iCloud holds it once this device has sent it.
        /// </summary>
        EI.Expense Sent(EI.Expense expense)
        {
            var record = new CKRecord(RecordType, new CKRecordID(expense.Id.ToString().ToUpper(), RecordZoneId));
            SetRecord(new ExpenseItem(expense), record);
            // Keeps any list an ongoing fetch is building; the empty list ensures the converted
            // record is at index 0, and the original list is put back afterwards.
            var fetched = expenses;
            expenses = new List<EI.Expense>();
            OnPostFetched(record);
            var sent = expenses[0];
            expenses = fetched;
            return sent;
        }

        #endregion
    }
}
