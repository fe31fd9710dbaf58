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
using Jalvelix.EF.Models;
using Jalvelix.IContracts;

namespace Jalvelix.iOS.CloudKit
{
    public class MaintenanceCloudKit : CloudKitBase, IMaintenanceCloudKit
    {
        private List<Maintenance> _Data
        {
            set; get;
        } = new List<Maintenance>();

        private CKQueryCursor postCursor;

        private const string RecordType = "Maintenance";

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

        public MaintenanceCloudKit()
        { }

        /// <summary>
        /// Excecutes  a save operation.
        /// </summary>
        /// <param name="_Group">Group.</param>
        /// <param name="source">Source.</param>
        private void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<Error> source)
        {
            var operation = new CKModifyRecordsOperation(_Group.ToArray(), null)
            {
                SavePolicy = CKRecordSavePolicy.ChangedKeys,
                QualityOfService = NSQualityOfService.Utility
            };

            // assign a completion handler
            operation.ModifyRecordsCompletionHandler = (savedRecords, ids, operationError) =>
            {
                OnSaveBatchCompleted(savedRecords, ids, operationError, source);
            };

            _CloudContainer.PrivateCloudDatabase.AddOperation(operation);
        }

        private void OnSaveBatchCompleted(CKRecord[] savedRecords, CKRecordID[] deletedRecordIds, NSError operationError, TaskCompletionSource<Error> source)
        {
            Error result = Error.None;

            if (operationError != null)
                result = Error.Save_Local_Complete;

            source.TrySetResult(result);
        }

        public void ExcecuteQueryOperation(CKQueryOperation queryoperation, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<Maintenance>> source)
        {
            queryoperation.RecordFetched = OnPostFetched;

            queryoperation.QueryCompletionHandler = (cursor, operationError) =>
            {
                OnBatchCompleted(cursor, operationError, operationQueue, source);
            };

            _CloudContainer.PrivateCloudDatabase.AddOperation(queryoperation);
        }

        private void OnPostFetched(CKRecord item)
        {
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
                LastModifiedDate = DateTime.Parse(item[LastUpdatedDate].ToString()),
                VehicleId = new Guid(item[VehicleId].ToString()),
                WarrantyExpirationDate = item[WarrantyExpirationDate] != null ? DateTime.Parse(item[WarrantyExpirationDate].ToString()) : new DateTime()
            });
        }

        private void OnBatchCompleted(CKQueryCursor cursor, NSError operationError, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<Maintenance>> source)
        {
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
            _Record[Name] = (NSString)item.Name;
            _Record[Description] = (NSString)item.Description;
            _Record[ServiceAdvisor] = (NSString)item.ServiceAdvisor;
            _Record[ShopId] = (NSString)item.ShopId.ToString();
            _Record[ServiceDate] = (NSString)item.ServiceDate.ToString();
            _Record[ExpenseId] = (NSString)item.ExpenseId.ToString();
            _Record[HasWarranty] = (NSString)item.HasWarranty.ToString();
            _Record[LastUpdatedDate] = (NSString)item.LastModifiedDate.ToString();
            _Record[VehicleId] = (NSString)item.VehicleId.ToString();
            _Record[WarrantyExpirationDate] = (NSString)(item.WarrantyExpirationDate != null ? item.WarrantyExpirationDate.ToString() : "");
        }
    }
}
