using CloudKit;
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvelix.iOS.Helpers;
using Jalvelix.iOS.Models;
using System.Threading.Tasks;
using Models = Jalvelix.Models;
using Jalvelix.IContracts;

namespace Jalvelix.iOS.CloudKit
{
    public class SupportingDocumentCloudKit : CloudKitBase, ISupportingDocumentCloudKit
    {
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

        List<Models.DocumentItem> my;
        CKQueryCursor postCursor;

        new List<Models.DocumentItem> _Data
        {
            set
            {

            }
        }


        public SupportingDocumentCloudKit() : base() { }



        public void SaveDocumentBackgroundTask(List<Models.DocumentItem> items)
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
            _Operation.SavePolicy = CKRecordSavePolicy.IfServerRecordUnchanged;
            _Operation.ModifyRecordsCompletionHandler = (saved, ids, error) => OnSaveBatchCompleted(saved, ids, error, source);

            _Operation.RecordsToSave = _Group.ToArray();
            PublicDatabase.AddOperation(_Operation);
        }

        void OnSaveBatchCompleted(CKRecord[] savedRecords, CKRecordID[] deletedRecordIds, NSError operationError, TaskCompletionSource<LocalizedError> source)
        {
            source.SetResult(new LocalizedError(operationError));
        }

        public void ExcecuteQueryOperation(CKQueryOperation queryoperation, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<Models.DocumentItem>> source)
        {
            queryoperation.RecordFetchedHandler = record => OnPostFetched(record);
            queryoperation.QueryCompletionHandler = (cursor, error) => OnBatchCompleted(cursor, error, operationQueue, source);
            queryoperation.ResultsLimit = 15;

            PublicDatabase.AddOperation(queryoperation);
        }

        async void OnPostFetched(CKRecord item)
        {
            var record = new Models.DocumentItem();
            record.Name = item.ValueForKey((NSString)Name)?.ToString();
            record.RecordId = Guid.Parse(item.RecordID.RecordName);
            record.RelativePath = item.ValueForKey((NSString)FolderName)?.ToString();
            record.FileName = item.ValueForKey((NSString)FileName)?.ToString();
            record.FileExtension = item.ValueForKey((NSString)FileExtension)?.ToString();
            record.CreatedDate = DateTime.Parse(item.ValueForKey((NSString)CreatedDate)?.ToString());
            record.LastUpdatedDate = DateTime.Parse(item.ValueForKey((NSString)LastUpdatedDate)?.ToString());
            if (item.ValueForKey((NSString)SupportingDocumentBlob) != null)
            {
                NSObject o = item.ObjectForKey((NSString)SupportingDocumentBlob);
                NSUrl url = o as NSUrl;
                if (url != null)
                {
                    NSError _Error = null;
                    byte[] urlArray = NSData.FromUrl(url, NSDataReadingOptions.Uncached, out _Error).ToArray();
                    record.SupportingDocumentBlob = urlArray;
                }
            }
            record.IsModified = false;

            my.Add(record);
        }

        void OnBatchCompleted(CKQueryCursor cursor, NSError operationError, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<Models.DocumentItem>> source)
        {
            if (cursor != null)
            {
                postCursor = cursor;

                CKQueryOperation op = new CKQueryOperation(postCursor);
                ExcecuteQueryOperation(op, operationQueue, source);
            }
            else
            {
                source.SetResult(new BagCompletionItem<Models.DocumentItem>(operationError));
            }
        }

        void SetRecord(Models.DocumentItem document, CKRecord _Record)
        {
            var downloadsPath = NSSearchPath.GetDirectories(NSSearchPathDirectory.DocumentDirectory, NSSearchPathDomain.User);
            string path = downloadsPath[0];

            if (document.SupportingDocumentBlob != null && document.SupportingDocumentBlob.Length > 0)
            {
                path = System.IO.Path.Combine(path, document.Id.ToString().ToLower());
                path = System.IO.Path.Combine(path, ("SD_" + document.RecordId.ToString()).ToLower());
                path = System.IO.Path.Combine(path, (document.FileName + document.FileExtension).ToLower());
                if (!System.IO.File.Exists(path))
                {
                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(path)))
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));

                    System.IO.File.WriteAllBytes(path, document.SupportingDocumentBlob);
                }

            }


            _Record[Id] = new NSString(document.Id.ToString());
            _Record[Name] = new NSString((document.Name == null) ? "" : document.Name);
            _Record[FolderName] = new NSString((document.RelativePath == null) ? "" : document.RelativePath);
            _Record[FileName] = new NSString((document.FileName == null) ? "" : document.FileName);
            _Record[FileExtension] = new NSString((document.FileExtension == null) ? "" : document.FileExtension);
            _Record[MaintenanceId] = new NSString((document.MaintenanceId == null) ? "" : document.MaintenanceId.ToString());
            NSUrl url = new NSUrl(path, false);
            _Record[SupportingDocumentBlob] = new CKAsset(url);
            _Record[CreatedDate] = new NSString((document.CreatedDate == null) ? "" : document.CreatedDate.ToString());
            _Record[LastUpdatedDate] = new NSString((document.LastUpdatedDate == null) ? "" : document.LastUpdatedDate.ToString());
        }

    }
}
