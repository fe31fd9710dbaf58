/*
 * Stores vehicle mileage entries in the CloudKit private database and reads them back into EF
 * Mileage models. Saving runs a modify-records operation whose completion callback turns the
 * outcome into an Error value on a TaskCompletionSource. Queries name the fields to fetch, convert
 * each fetched record in OnPostFetched into the shared _mileages list, and follow continuation
 * cursors in OnBatchCompleted until the last page arrives. Only then are the collected items
 * copied into a BagCompletionItem and the list cleared. SetRecord writes the same field keys that
 * the read path expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CloudKit;
using Foundation;
using Jalvelix.Extensions;
using Jalvelix.iOS.Enums;
using Jalvelix.iOS.Extensions;
using Jalvelix.iOS.Manager;
using Jalvelix.iOS.Models;
using Jalvelix.Models;
using Error = Jalvelix.iOS.Enums.Error;
using Mileage = Jalvelix.EF.Models.Mileage;

namespace Jalvelix.iOS.CloudKit
{
    public partial class MileageCloudKit : CloudKitBase, IContracts.IMileageCloudKit
    {
        /// <summary>
        /// Each CloudKit field key is the matching Mileage property name, so reads and writes use
        /// the same keys.
        /// </summary>
        private const string RecordType = nameof(Mileage);
        private const string RouteValue = nameof(Mileage.RouteValue);
        private const string Description = nameof(Mileage.Description);
        private const string CostPerMile = nameof(Mileage.CostPerMile);
        private const string TripCost = nameof(Mileage.TripCost);
        private const string IsReimbursed = nameof(Mileage.IsReimbursed);
        private const string CreatedDate = nameof(Mileage.CreatedDate);
        private const string VehicleId = nameof(Mileage.VehicleId);
        private const string LastUpdatedDate = nameof(Mileage.LastUpdatedDate);
        private const string IsDeleted = nameof(Mileage.IsDeleted);

        /// <summary>
        /// Collects records across every cursor page of one query; it is cleared only after a
        /// complete result has been handed out.
        /// </summary>
        private List<Jalvelix.EF.Models.Mileage> _mileages = new List<Jalvelix.EF.Models.Mileage>();

        private HashSet<string> _formatErrors = new HashSet<string>();

        private List<Jalvelix.EF.Models.Mileage> _Data
        {
            // A null assignment becomes an empty list, so Add and Any in the fetch callbacks never
            // see null.
            set => _mileages = value ?? new List<Jalvelix.EF.Models.Mileage>();
        }


        private HashSet<string> _FormatErrors
        {
            set => _formatErrors = value;
        }

        private CKQueryCursor postCursor = null;

        public MileageCloudKit()
        { }
        private void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<Error> source)
        {
            var operationForBIU = new CKModifyRecordsOperation(_Group.ToArray(), null);
            // ChangedKeys sends only the fields that were modified on each record, not the whole
            // record.
            operationForBIU.SavePolicy = CKRecordSavePolicy.ChangedKeys;
            operationForBIU.Completed = (savedRecords, ids, operationError) =>
                                                    OnSaveBatchCompleted(savedRecords, ids, operationError, source);
            _CloudKitContainer.PrivateCloudDatabase.AddOperation(operationForBIU);
        }
        /// <summary>
        /// Any operation error or a null saved-record array becomes StandardError; TrySetResult
        /// leaves an already completed source unchanged.
        /// </summary>
        private void OnSaveBatchCompleted(CKRecord[] savedRecords, CKRecordID[] deletedRecordIds, NSError operationError, TaskCompletionSource<Error> source)
        {
            if (operationError != null)
            {
                source.TrySetResult(Error.StandardError);
                ErrorHandling.HandleResponse(operationError);
                return;
            }

            if (savedRecords == null)
            {
                source.TrySetResult(Error.StandardError);
                return;
            }

            source.TrySetResult(Error.Success);
            return;
        }

        public void ExcecuteQueryOperation(CKQueryOperation queryoperation, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<Jalvelix.EF.Models.Mileage>> source)
        {
            // Limits the fetch to the fields that OnPostFetched reads back.
            queryoperation.DesiredKeys = new string[]
            {
                RouteValue,
                Description,
                CostPerMile,
                TripCost,
                IsReimbursed,
                CreatedDate,
                VehicleId,
                LastUpdatedDate,
                IsDeleted
            };

            queryoperation.RecordFetched = OnPostFetched;

            queryoperation.Completed =  (cursor, operationError) => OnBatchCompleted(cursor, operationError, operationQueue, source);

            _CloudKitContainer.PrivateCloudDatabase.AddOperation(queryoperation);
        }


        /// <summary>
        /// The Guid comes from the record ID. VehicleId and RouteValue are stored as strings and
        /// parsed back. RouteValue uses the invariant culture, so "12.5" reads as 12.5 under any
        /// device locale. The two cost fields pass through double on their way to decimal.
        /// </summary>
        private void OnPostFetched(CKRecord item)
        {
            var post = new Jalvelix.EF.Models.Mileage() // this id is the CKRecord id
            {
                Id = item.ID.GetGuid(),
                VehicleId = Guid.Parse((string)(item[VehicleId] as NSString)),
                RouteValue = decimal.Parse((string)(item[RouteValue] as NSString), System.Globalization.CultureInfo.InvariantCulture),
                Description = (NSString)item[Description],
                LastUpdatedDate = GetLocalTimeFromUTC((NSDate)item[LastUpdatedDate]),
                CostPerMile = (decimal)(double)(NSNumber)item[CostPerMile],
                TripCost = (decimal)(double)(NSNumber)item[TripCost],
                IsReimbursed = (bool)(NSNumber)item[IsReimbursed],
                IsDeleted = (bool)(NSNumber)item[IsDeleted],

                CreatedDate = null != item[CreatedDate] ? (DateTime)(NSDate)item[CreatedDate] : default(DateTime),

            };
            _mileages.Add(post);
        }

        /// <summary>
        /// Handles each page's completion and completes the same source either way: with an error,
        /// with no data, or with all accumulated items.
        /// </summary>
        private void OnBatchCompleted(CKQueryCursor cursor, NSError operationError, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<Jalvelix.EF.Models.Mileage>> source)
        {
            if (operationError != null)
            {
                source.TrySetResult(new BagCompletionItem<Jalvelix.EF.Models.Mileage>(Error.StandardError));
                ErrorHandling.HandleResponse(operationError);
                return;
            }

            // A cursor means more results remain. A new operation built from it continues the
            // query, keeps adding to _mileages, and completes the same source later.
            if (cursor != null)
            {
                ExcecuteQueryOperation(new CKQueryOperation(cursor), operationQueue, source);
                return;
            }

            // An empty result completes with Success and no item list.
            if (_mileages == null || !_mileages.Any())
            {
                source.TrySetResult(new BagCompletionItem<Jalvelix.EF.Models.Mileage>(Error.Success));
                return;
            }

            // The list is copied before Clear, so the returned result keeps its items after the
            // shared list is emptied for the next query.
            var data = _mileages.ToList();
            var result = cursor == null ? new BagCompletionItem<Jalvelix.EF.Models.Mileage>(Error.Success, data, true) : new BagCompletionItem<Jalvelix.EF.Models.Mileage>(Error.Success, data, true, cursor.Handle);

            _mileages.Clear();
            source.SetResult(result);
        }


        /// <summary>
        /// Converts the item with ToEF and then writes each field. The record's own ID carries the
        /// Guid, so no Id field is set. VehicleId is written as a string, which matches the
        /// Guid.Parse on the read path.
        /// </summary>
        private static void SetRecord(global::Jalvelix.Models.MileageItem item, CKRecord _Record)
        {
            var obj = item.ToEF();
            _Record.SetNSString(RouteValue, obj.RouteValue);
            _Record.SetNSString(Description, obj.Description);
            _Record.SetNSNumber(CostPerMile, obj.CostPerMile);
            _Record.SetNSNumber(TripCost, obj.TripCost);
            _Record.SetNSNumber(IsReimbursed, obj.IsReimbursed);
            _Record.SetNSDate(CreatedDate, obj.CreatedDate);
            _Record.SetNSDate(LastUpdatedDate, obj.LastUpdatedDate);
            _Record.SetNSString(VehicleId, obj.VehicleId.ToString());
            _Record.SetNSNumber(IsDeleted, obj.IsDeleted);
        }
    }
}
