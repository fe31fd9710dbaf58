/*
 * Reads and writes vehicle insurance records in iCloud and keeps the local rows' transmitted
 * status in step. A save builds the records with SetRecord, sends them all in one modify
 * operation, and then marks the rows transmitted. A fetch follows query cursors until the last
 * batch, collecting each record into _data through OnPostFetched. UpdateEntries merges the fetched
 * values over sent local rows, with Sent as the baseline; Sent borrows _data and then restores it.
 */
using CloudKit;
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.iOS.Enums;
using Jalvelix.iOS.Models;
using Jalvelix.Models;

namespace Jalvelix.iOS.CloudKit
{
    /// <summary>
    /// The vehicle insurances' records in iCloud (IVehicleInsuranceCloudKit, which the sync resolves), written as its
    /// sibling InsuranceCompanyCloudKit is.
    /// </summary>
    public class VehicleInsuranceCloudKit : CloudKitBase, Jalvelix.IContracts.IVehicleInsuranceCloudKit
    {
        /// <summary>
        /// These constants are the record's key names in iCloud. SetRecord and OnPostFetched must
        /// use the same names for a value to survive the round trip.
        /// </summary>
        const string RecordType = "VehicleInsurance";
        const string EffectiveDate = "EffectiveDate";
        const string ExpirationDate = "ExpirationDate";
        const string InsuranceCompanyId = "InsuranceCompanyId";
        const string VehicleId = "VehicleId";
        const string PolicyNumber = "PolicyNumber";
        const string CustomerNumber = "CustomerNumber";
        const string Notes = "Notes";
        const string LastUpdatedDate = "LastUpdatedDate";
        const string IsDeleted = "IsDeleted";
        List<VehicleInsurance> _data = new List<VehicleInsurance>();

        CKDatabase Records => Database;

        void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<Error> source)
        {
            // Only saves are passed, with no record IDs to delete. SaveAllKeys sends every key of
            // each record and does not require the server copy to be unchanged, so these values
            // replace iCloud's.
            var modifyOperation = new CKModifyRecordsOperation(_Group.ToArray(), null)
            {
                SavePolicy = CKRecordSavePolicy.SaveAllKeys
            };
            // The handler fires once for the whole batch, and its error, mapped by
            // GetCloudKitError, becomes the save's result.
            modifyOperation.ModifyRecordsCompletionHandler = (savedRecords, deletedRecordIds, operationError) => source.TrySetResult(GetCloudKitError(operationError));
            Records.AddOperation(modifyOperation);
        }

        void ExcecuteQueryOperation(CKQueryOperation queryoperation, TaskCompletionSource<BagCompletionItem<VehicleInsurance>> source)
        {
            queryoperation.RecordFetched = OnPostFetched;
            // Runs after each batch. An error fails the task with an exception. A cursor means
            // more records remain, so a new operation continues from it with the same source while
            // _data keeps growing. Only a batch with no cursor completes the task, with a copy of
            // _data; for example, three batches complete it once, after the third, holding all
            // their records.
            queryoperation.Completed = (cursor, operationError) =>
            {
                var error = GetCloudKitError(operationError);
                if (error != Error.None)
                    source.TrySetException(new InvalidOperationException("iCloud did not return the vehicle insurances."));
                else if (cursor != null)
                    ExcecuteQueryOperation(new CKQueryOperation(cursor), source);
                else
                    source.TrySetResult(new BagCompletionItem<VehicleInsurance>(error, _data.ToList(), true));
            };
            Records.AddOperation(queryoperation);
        }

        void OnPostFetched(CKRecord item)
        {
            // The record name gives the Id. InsuranceCompanyId and VehicleId are stored as text
            // and must be present, because their values are dereferenced without a null check. The
            // optional text keys read back as null.
            _data.Add(new VehicleInsurance
            {
                Id = Guid.Parse(item.RecordID.RecordName),
                EffectiveDate = (DateTime)(NSDate)item[EffectiveDate],
                ExpirationDate = (DateTime)(NSDate)item[ExpirationDate],
                InsuranceCompanyId = Guid.Parse(item[InsuranceCompanyId].ToString()),
                VehicleId = Guid.Parse(item[VehicleId].ToString()),
                PolicyNumber = item[PolicyNumber]?.ToString(),
                CustomerNumber = item[CustomerNumber]?.ToString(),
                Notes = item[Notes]?.ToString(),
                LastUpdatedDate = item[LastUpdatedDate]?.ToString(),
                IsDeleted = Coerce(item[IsDeleted]),
            });
        }

        static void SetRecord(VehicleInsuranceItem item, CKRecord _Record)
        {
            var insurance = item.VehicleInsurance;
            _Record[EffectiveDate] = (NSDate)insurance.EffectiveDate;
            _Record[ExpirationDate] = (NSDate)insurance.ExpirationDate;
            _Record[InsuranceCompanyId] = new NSString(insurance.InsuranceCompanyId.ToString());
            _Record[VehicleId] = new NSString(insurance.VehicleId.ToString());
            // Missing optional text is written as null, and OnPostFetched reads it back as null.
            _Record[PolicyNumber] = insurance.PolicyNumber == null ? null : new NSString(insurance.PolicyNumber);
            _Record[CustomerNumber] = insurance.CustomerNumber == null ? null : new NSString(insurance.CustomerNumber);
            _Record[Notes] = insurance.Notes == null ? null : new NSString(insurance.Notes);
            _Record[LastUpdatedDate] = new NSString(insurance.LastUpdatedDate);
            _Record[IsDeleted] = NSNumber.FromBoolean(insurance.IsDeleted);
        }

        #region IVehicleInsuranceCloudKit

        public async Task SaveVehicleInsurance(VehicleInsuranceItem insurance)
        {
            await SaveVehicleInsurances(new List<VehicleInsuranceItem> { insurance });
        }

        public async Task SaveVehicleInsurances(List<VehicleInsuranceItem> insurances)
        {
            // Marking after the save means that a failed save, which AddEntries turns into an
            // exception, leaves the rows untransmitted for GetForTransmission to offer again.
            await AddEntries(insurances, RecordType);
            await UpdateTransmittedStatus(insurances.Select(i => i.ToEF()).ToList());
        }

        public async Task<List<VehicleInsurance>> GetVehicleInsuranceRecords()
        {
            return (await getNewItemsFromCloudkit(RecordType)).Select(i => i.ToEF()).ToList();
        }

        public async Task PurgeRecord(Guid id)
        {
            await DeleteRecordAsync(Records, id);
        }

        #endregion

        #region iCloud sync

        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<VehicleInsurance>();

        public Task<List<VehicleInsurance>> GetForTransmission() => _DbContext.GetUntransmitted<VehicleInsurance>();

        public Task UpdateTransmittedStatus(List<VehicleInsurance> insurances) => _DbContext.MarkTransmitted(insurances);

        public Task<List<VehicleInsurance>> GetData(VehicleInsuranceSearchParameters searchParameters) => _DbContext.GetAll<VehicleInsurance>();

        public async Task AddEntries(List<VehicleInsuranceItem> items, string recordType)
        {
            var records = await NewRecords(Records, items, recordType, item => item.Id, SetRecord);
            var source = new TaskCompletionSource<Error>();
            ExcecuteSaveOperation(records, source);
            if (await source.Task != Error.None)
                throw new InvalidOperationException("iCloud did not save the vehicle insurances.");
        }

        public async Task<List<VehicleInsuranceItem>> getNewItemsFromCloudkit(string recordType)
        {
            _data = new List<VehicleInsurance>();
            var source = new TaskCompletionSource<BagCompletionItem<VehicleInsurance>>();
            ExcecuteQueryOperation(new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))) { ZoneId = RecordZoneId }, source);
            var bag = await source.Task;
            return bag.Items.Select(i => new VehicleInsuranceItem(i)).ToList();
        }

        /// <summary>
        /// Apply overwrites a sent local row's property only where the fetched value differs from
        /// what Sent gives for that row. Values that came back unchanged from this device's send
        /// are not rewritten, and rows not yet sent keep theirs.
        /// </summary>
        public Task UpdateEntries(List<VehicleInsuranceItem> items) => _DbContext.Apply(items.Select(i => i.ToEF()), Sent);

        public Task InsertEntries(List<VehicleInsurance> entities) => _DbContext.Insert(entities);

        /// <summary>
        /// The vehicle insurance as iCloud holds it once this device has sent it.
        /// </summary>
        VehicleInsurance Sent(VehicleInsurance insurance)
        {
            // The record name is the Id in upper case within RecordZoneId, and Guid.Parse in
            // OnPostFetched reads either case back to the same Id.
            var record = new CKRecord(RecordType, new CKRecordID(insurance.Id.ToString().ToUpper(), RecordZoneId));
            SetRecord(new VehicleInsuranceItem(insurance), record);
            // _data may hold a query's records, so it is set aside and replaced by an empty list;
            // the parsed entity is then element 0, and the list is restored afterwards.
            var fetched = _data;
            _data = new List<VehicleInsurance>();
            OnPostFetched(record);
            var sent = _data[0];
            _data = fetched;
            return sent;
        }

        #endregion
    }
}
