/*
 * Stores media items as CloudKit records and reads them back, keeping a local database in step
 * with them. Writes go through NewRecords, which is given SetRecord to copy each item's fields
 * into a record, and then through BatchSaveOperation, which sends the records in chunks of
 * MaxBatchSize and waits for each chunk's completion callback. Reads in getNewItemsFromCloudkit
 * page through a query with cursors, and OnPostFetched converts each record into the shared
 * _FetchedMedia list. InsertEntries later reads that same list to copy downloaded files, so a
 * fetch has to run before it. Updates fetch a single record by RowGuid, rewrite its fields and
 * save it again.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CloudKit;
using Foundation;
using UIKit;
using Jalvelix.Helpers;
using System.Linq;
using Jalvelix.iOS.Helpers;
using Jalvelix.iOS.Models;
using Jalvelix.IContracts;
using GalaSoft.MvvmLight.Ioc;
using Jalvelix.Services;
using Jalvelix.Models;

[assembly: Xamarin.Forms.Dependency(typeof(Jalvelix.iOS.CloudKit.MediaCloudKit))]

namespace Jalvelix.iOS.CloudKit
{
    public class MediaCloudKit : CloudKitBase, IMediaCloudKit
    {
        private const string ParentRecordType = "Vehicle";
        /// <summary>
        /// Record type under which media records are saved and queried, and which names the records
        /// Sent builds.
        /// </summary>
        private const string RecordType = "Media";
        /// <summary>
        /// Field keys of a media record. SetRecord, UpdateMedia and ConvertMediaItem must use the
        /// same keys, so renaming one stops records saved under the old key from reading back.
        /// </summary>
        private const string Name = "Name";
        private const string Description = "Description";
        private const string FileName = "FileName";
        private const string Extension = "Extension";
        private const string FolderName = "FolderName";
        private const string MediaFileType = "MediaFileType";
        private const string Duration = "Duration";
        private const string VideoFileName = "VideoFileName";
        private const string VehicleId = "VehicleId";
        private const string IsPinned = "IsPinned";
        private const string IsTagged = "IsTagged";
        private const string MediaBlob = "MediaBlob";
        private const string MediaVideoBlob = "MediaVideoBlob";
        private const string DateTaken = "DateTaken";
        private const string LastUpdatedDate = "LastUpdatedDate";
        private const string Sequence = "Sequence";
        private const string Vehicle = "Vehicle";

        /// <summary>
        /// Reset at the start of each getNewItemsFromCloudkit run and filled by OnPostFetched;
        /// InsertEntries and the task handler read it afterwards.
        /// </summary>
        List<MediaItem> _FetchedMedia;
        CKQueryCursor postCursor;
        List<MediaItem> _Data { set; get; }

        public MediaCloudKit()
        {
        }

        public void SaveMediaBackgroundTask(List<MediaItem> items)
        {
        }

        /// <summary>
        /// When the sender is a BackgroundTaskOperation, it writes to the console whether that
        /// operation faulted and then disposes it. After that it logs the first fetched media item
        /// as JSON. Any exception, including one from a null or empty _FetchedMedia, is caught and
        /// logged.
        /// </summary>
        private void _TaskOperation_BeginTaskCompleted(object sender, CompletedTaskEventArgs e)
        {
            try
            {
                if (sender is BackgroundTaskOperation)
                {
                    BackgroundTaskOperation bto = (BackgroundTaskOperation)sender;

                    if (bto.IsFaulted == false)
                    {
                        Console.WriteLine("bto.IsFaulted == false");
                    }
                    else
                    {
                        Console.WriteLine("bto.IsFaulted == true");
                    }
                    // Disposed only after IsFaulted has been read.
                    bto.Dispose();
                }

                SimpleIoc.Default.GetInstance<LogService>().Log(new Exception("NF : " + _FetchedMedia[0].ToJson()));

            }
            catch (Exception ex)
            {
                SimpleIoc.Default.GetInstance<LogService>().Log(ex);
            }
        }

        /// <summary>
        /// Returns false for empty input or on any logged exception. Otherwise it requests deletion
        /// of the existing records for items that have a RowGuid, saves new records in chunks and
        /// returns true after the last chunk.
        /// </summary>
        public async Task<bool> SaveMedia(IEnumerable<MediaItem> items, Guid? parentId = null)
        {
            try
            {
                // Empty input returns false before the zone is requested.
                if (!items.Any()) { return false; }

                // The zone's ID forms the record IDs of the records to delete.
                var _Zone = await SetRecordZone();

                // bags holds the items whose RowGuid is not Guid.Empty; only these become records
                // and are deleted first.
                var bags = items.Where(b => b.RowGuid != default(Guid));
                var Vehicles = items.Where(b => !b.Vehicle.IsNull());
                //Saving media from inspection page
                if (!bags.Any() && parentId != null)
                {
                    // Used when no item has a RowGuid but a parent id is given: every item is
                    // given that vehicle's name. Select is lazy, so the assignment runs only when
                    // Vehicles is enumerated.
                    var vehicle = await GetVehicle(parentId);
                    Vehicles = items.Select(i => { i.Vehicle = vehicle;return i; });
                }


                // Records are built from bags alone, with item.Id as the key selector and
                // SetRecord filling their fields.
                var record = await NewRecords(Database, bags, RecordType, item => item.Id, SetRecord);

                // Deletion requests for the bags' RowGuid record IDs are issued before any batch
                // is queued.
                await ExcecuteDeleteOperation(_Zone, bags);

                // Chunk yields groups of at most MaxBatchSize; with a size of 400, 950 records go
                // as 400, 400 and 150, each batch awaited before the next.
                foreach (var group in record.Chunk(MaxBatchSize))
                    await BatchSaveOperation(bags, Vehicles, group.ToList(), _Zone);



                return true;
            }
            catch (Exception ex)
            {
                SimpleIoc.Default.GetInstance<LogService>().Log(ex);
                return false;
            }


        }

        /// <summary>
        /// Saves one batch with a CKModifyRecordsOperation that deletes nothing. It waits for the
        /// completion block and throws InvalidOperationException with the localized description
        /// when CloudKit reports an error.
        /// </summary>
        private async Task BatchSaveOperation(IEnumerable<MediaItem> bags, IEnumerable<MediaItem> vehicles, List<CKRecord> record, CKRecordZone _Zone)
        {
            // A null list is saved as an empty array.
            var recordsToSave = record == null ? new CKRecord[] { } : record.ToArray();
            var deletedRecordIds = new CKRecordID[] { };
            // Non-atomic, so CloudKit may keep some records of the batch even when others fail.
            var isAtomic = false;
            // The completion block runs on a CloudKit thread; this source carries its error, null
            // on success, back to the awaiting code.
            var saveSource = new TaskCompletionSource<NSError>();

            // The task only adds the operation to the database. Awaiting it does not wait for the
            // save, which is why saveSource is awaited afterwards.
            var task = new Task(() =>
            {
                Database.Add(new CKModifyRecordsOperation(recordsToSave, deletedRecordIds)
                {
                    Configuration =
                    {
                        QualityOfService = NSQualityOfService.UserInitiated,
                        Container = Container
                    },
                    Atomic = isAtomic,
                    ModifyRecordsCompletionBlock = (savedRecords, deletedRecordIDs, operationError) =>
                        {
                            saveSource.TrySetResult(operationError);
                        }
                }
              );
            });


            task.Start();
            await task;
            // A null error means the batch finished without an operation error.
            var saveError = await saveSource.Task;
            if (saveError != null)
                throw new InvalidOperationException(saveError.LocalizedDescription);
        }


        private async Task<List<CKRecord>> FetchRecord(CKRecordZone zone, IEnumerable<MediaItem> items)
        {
            return await ExcecuteFetchRecordOperation(zone, items);
        }

        /// <summary>
        /// Builds one record ID per item from its RowGuid and the zone ID, and fetches them all in
        /// one operation. The result holds the fetched records, or an empty list when the operation
        /// reports an error.
        /// </summary>
        private async Task<List<CKRecord>> ExcecuteFetchRecordOperation(CKRecordZone _Zone, IEnumerable<MediaItem> items)
        {
            var Records = new List<CKRecord>();

            var list = items.Select(i => new CKRecordID(i.RowGuid.ToString(), _Zone.ZoneID));

            var fetchOperation = new CKFetchRecordsOperation(list.ToArray())
            {
                Configuration =
                    {
                        QualityOfService = NSQualityOfService.UserInitiated,
                        Container = Container,
                    }
            };
            var fetchSource = new TaskCompletionSource<List<CKRecord>>();
            fetchOperation.FetchRecordsCompletionBlock += (records, error) =>
            {
                if (error == null)
                {
                    // records maps each ID to its record; each Value is cast to CKRecord.
                    Records = records.Select(r => r.Value as CKRecord).ToList();
                }
                // Completes on both paths, so the awaiting caller always gets a list.
                fetchSource.TrySetResult(Records);
            };


            Database.Add(fetchOperation);

            return await fetchSource.Task;
        }

        /// <summary>
        /// Logs each bag and asks the database to delete the record named by its RowGuid in the
        /// zone. The callbacks ignore the outcome, and the method returns once every request has
        /// been issued.
        /// </summary>
        private async Task ExcecuteDeleteOperation(CKRecordZone zone, IEnumerable<MediaItem> bags)
        {
            foreach (var bag in bags)
            {
                SimpleIoc.Default.GetInstance<LogService>().Log(new Exception("Deleting "+ bag.Name + bag.RowGuid + bag.LastUpdatedDate));
                var record_id = new CKRecordID(bag.RowGuid.ToString(), zone.ZoneID);
                Database.DeleteRecord(record_id, new Action<CKRecordID, NSError>((i, n) =>
                {
                }));
            }
        }

        private void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<LocalizedError> source)
        {
        }

        private void OnSaveBatchCompleted(CKRecord[] savedRecords, CKRecordID[] deletedRecordIds, NSError operationError,
            TaskCompletionSource<LocalizedError> source)
        {
            SimpleIoc.Default.GetInstance<LogService>().Log(new Exception($"CKErrorCode!=Vehicle:{operationError.Description}"));
        }

        public void ExcecuteQueryOperation(CKQueryOperation queryoperation, NSOperationQueue operationQueue, TaskCompletionSource<BagCompletionItem<MediaItem>> source)
        {
        }

        /// <summary>
        /// Runs for each record a query returns and appends the converted item to _FetchedMedia.
        /// </summary>
        private void OnPostFetched(CKRecord item)
        {
            _FetchedMedia.Add(ConvertMediaItem(item));
        }
        private void OnBatchCompleted(CKQueryCursor cursor, NSError operationError, NSOperationQueue operationQueue,
            TaskCompletionSource<BagCompletionItem<MediaItem>> source)
        {
        }

        /// <summary>
        /// Awaits the zone and returns an empty RecordSaveResult; returns null when getting the
        /// zone throws, after logging.
        /// </summary>
        public async Task<RecordSaveResult<MediaItem>> FetchMedia(Guid id)
        {
            try
            {
                var _Zone = await SetRecordZone();
                return new RecordSaveResult<MediaItem>();
            }
            catch (Exception ex)
            {
                SimpleIoc.Default.GetInstance<LogService>().Log(ex);
                return null;
            }
        }

        /// <summary>
        /// Queries the zone for media whose VehicleId field equals id, hands the operation to
        /// ExcecuteQueryOperation and awaits the source that method completes. Returns result.Data,
        /// or null after a logged exception.
        /// </summary>
        public async Task<List<MediaItem>> FetchAllMedia(Guid? id)
        {
            try
            {
                var _Zone = await SetRecordZone();
                var _OperationQueue = new NSOperationQueue()
                {

                };
                // SetRecord stores VehicleId as a string, so the id is compared as an NSString; a
                // null id becomes the empty string.
                var _PredicateAb = NSPredicate.FromFormat("VehicleId == %@", new NSString(id.ToString()));
                var query = new CKQuery(RecordType, _PredicateAb)
                {
                    ZoneID = _Zone.ZoneID
                };
                var ckQueryOperation = new CKQueryOperation(query)
                {
                    Configuration =
                    {
                        QualityOfService = NSQualityOfService.UserInitiated,
                        Container = Container
                    }
                };
                var taskCompletionSource = new TaskCompletionSource<BagCompletionItem<MediaItem>>();
                ExcecuteQueryOperation(ckQueryOperation, _OperationQueue, taskCompletionSource);
                var result = await taskCompletionSource.Task;
                return result.Data;
            }
            catch (Exception ex)
            {
                SimpleIoc.Default.GetInstance<LogService>().Log(ex);
                return null;
            }
        }

        /// <summary>
        /// Queues the deletion of the record named by item.RowGuid and returns true without waiting
        /// for it. The completion block only logs errors, with zone-not-found and user-deleted-zone
        /// logged apart from the other codes.
        /// </summary>
        public async Task<bool> DeleteMedia(MediaItem item)
        {
            var _Zone = await SetRecordZone();

            var recordId = new CKRecordID(item.RowGuid.ToString(), _Zone.ZoneID);

            CKModifyRecordsOperation ckModifyRecordsOperation = new CKModifyRecordsOperation(null, new CKRecordID[] { recordId })
            {
                Configuration =
                {
                    QualityOfService = NSQualityOfService.UserInitiated,
                    Container = Container
                },
            };
            ckModifyRecordsOperation.ModifyRecordsCompletionBlock += (CKRecord[] savedRecords, CKRecordID[] deleteRecordIDs, NSError operationError) =>
            {
                if (operationError != null)
                {
                    // NSError.Code is cast through long so that it can be compared with
                    // CKErrorCode values.
                    var ckErrorCode = (CKErrorCode)(long)operationError.Code;
                    if (ckErrorCode == CKErrorCode.ZoneNotFound || ckErrorCode == CKErrorCode.UserDeletedZone)
                    {
                        SimpleIoc.Default.GetInstance<LogService>().Log(new Exception($"CKErrorCode==Vehicle:{operationError.Description}"));

                    }
                    else
                    {
                        SimpleIoc.Default.GetInstance<LogService>().Log(new Exception($"CKErrorCode!=Vehicle:{operationError.Description}"));
                    }
                }
            };
            Database.Add(ckModifyRecordsOperation);
            return true;
        }

        /// <summary>
        /// Fetches the record for item.RowGuid, rewrites it with UpdateMedia and saves it. The
        /// result is true when the save reports no error, true when no record exists, and false
        /// when an exception is thrown before the callbacks.
        /// </summary>
        public async Task<bool> UpdateBag(MediaItem item)
        {
            try
            {
                var _Zone = await SetRecordZone();
                var bagSaved = new TaskCompletionSource<bool>();
                Database.FetchRecord(new CKRecordID(item.RowGuid.ToString(), _Zone.ZoneID), delegate (CKRecord @record, NSError err)
                {
                    // When no record exists there is nothing to update, and this counts as
                    // success.
                    if (record == null)
                    {
                        bagSaved.TrySetResult(true);
                        return;
                    }
                    UpdateMedia(item, record);

                    // The save happens inside the fetch callback, so the changes are applied to
                    // the record just fetched from the server.
                    Database.SaveRecord(record, delegate (CKRecord r, NSError e)
                    {
                        bagSaved.TrySetResult(e == null);
                    });
                });

                return await bagSaved.Task;
            }
            catch (Exception ex)
            {
                SimpleIoc.Default.GetInstance<LogService>().Log(ex);
                return false;
            }

        }

        /// <summary>
        /// Follows the same fetch, modify and save steps as UpdateBag, but changes only IsTagged.
        /// </summary>
        public async Task<bool> UpdateTag(MediaItem media)
        {
            try
            {
                var _Zone = await SetRecordZone();
                var tagSaved = new TaskCompletionSource<bool>();
                Database.FetchRecord(new CKRecordID(media.RowGuid.ToString(), _Zone.ZoneID), delegate (CKRecord @record, NSError err)
                {
                    if (record == null)
                    {
                        tagSaved.TrySetResult(true);
                        return;
                    }

                    UpdateTag(media, record);

                    Database.SaveRecord(record, delegate (CKRecord r, NSError e)
                    {
                        tagSaved.TrySetResult(e == null);
                    
                    });
                });

                return await tagSaved.Task;
            }
            catch (Exception ex)
            {
                SimpleIoc.Default.GetInstance<LogService>().Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Fetches the record for item.RowGuid and returns what the callback receives, which is
        /// null when no record was returned.
        /// </summary>
        private async Task<CKRecord> GetRecord(MediaItem item)
        {
            try
            {
                var _Zone = await SetRecordZone();
                var tcs = new TaskCompletionSource<CKRecord>();
                Database.FetchRecord(new CKRecordID(item.RowGuid.ToString(), _Zone.ZoneID), delegate (CKRecord rec, NSError e)
                {

                    tcs.SetResult(rec);
                });
                return await tcs.Task;
            }
            catch (Exception ex)
            {
                SimpleIoc.Default.GetInstance<LogService>().Log(ex);
                return null;
            }
        }

        /// <summary>
        /// Copies every media field into the record under its key. Duration is text in the item and
        /// a number in the record: "12.5" is stored as 12.5 when the current culture parses it, and
        /// null, empty or unparsable text is stored as 0. MediaBlob becomes an asset that points at
        /// FilePath, so the file at that path has to exist. MediaVideoBlob is stored as raw bytes.
        /// </summary>
        private void SetRecord(MediaItem media, CKRecord _Record)
        {
            _Record.SetObject((NSString)media.Name, Name);
            _Record.SetObject((NSString)media.Description, Description);
            _Record.SetObject((NSString)media.FileName, FileName);
            _Record.SetObject((NSString)media.Extension, Extension);
            _Record.SetObject((NSString)media.FolderName, FolderName);
            _Record.SetObject(NSNumber.FromInt32((int)media.MediaFileType), MediaFileType);
            _Record.SetObject(NSNumber.FromDouble(double.TryParse(media.Duration, out var duration) ? duration : 0), Duration);
            _Record.SetObject((NSString)media.VideoFileName, VideoFileName);
            // A VehicleId is stored as its string form, and a null one as null.
            _Record.SetObject(media.VehicleId != null ? new NSString(media.VehicleId.ToString()) : null, VehicleId);
            _Record.SetObject(media.IsPinned ? NSNumber.FromBoolean(true) : NSNumber.FromBoolean(false), IsPinned);
            _Record.SetObject(media.IsTagged ? NSNumber.FromBoolean(true) : NSNumber.FromBoolean(false), IsTagged);
            _Record.SetObject(media.MediaBlob == null ? null : new CKAsset(NSUrl.FromFilename(media.FilePath)), MediaBlob);
            _Record.SetObject(media.MediaVideoBlob == null ? null : NSData.FromArray(media.MediaVideoBlob), MediaVideoBlob);
            _Record.SetObject((NSDate)media.DateTaken, DateTaken);
            _Record.SetObject((NSDate)media.LastUpdatedDate, LastUpdatedDate);
            _Record.SetObject(NSNumber.FromInt32(media.Sequence), Sequence);
        }

        /// <summary>
        /// Rewrites only the IsTagged field, leaving every other field of the fetched record as it
        /// was.
        /// </summary>
        private void UpdateTag(MediaItem media, CKRecord _Record)
        {
            _Record.SetObject(media.IsTagged ? NSNumber.FromBoolean(true) : NSNumber.FromBoolean(false), IsTagged);
        }

        /// <summary>
        /// Writes the same fields as SetRecord, with two differences: the photo asset points at
        /// PhotoDirectory plus FileName instead of FilePath, and the video is stored as an asset at
        /// VideoFileName instead of as bytes.
        /// </summary>
        private void UpdateMedia(MediaItem media, CKRecord _Record)
        {
            _Record.SetObject((NSString)media.Name, Name);
            _Record.SetObject((NSString)media.Description, Description);
            _Record.SetObject((NSString)media.FileName, FileName);
            _Record.SetObject((NSString)media.Extension, Extension);
            _Record.SetObject((NSString)media.FolderName, FolderName);
            _Record.SetObject(NSNumber.FromInt32((int)media.MediaFileType), MediaFileType);
            _Record.SetObject(NSNumber.FromDouble(double.TryParse(media.Duration, out var duration) ? duration : 0), Duration);
            _Record.SetObject((NSString)media.VideoFileName, VideoFileName);
            _Record.SetObject(media.VehicleId != null ? new NSString(media.VehicleId.ToString()) : null, VehicleId);
            _Record.SetObject(media.IsPinned ? NSNumber.FromBoolean(true) : NSNumber.FromBoolean(false), IsPinned);
            _Record.SetObject(media.IsTagged ? NSNumber.FromBoolean(true) : NSNumber.FromBoolean(false), IsTagged);
            // A null FileName makes the asset point at the directory path itself.
            _Record.SetObject(media.MediaBlob == null ? null : new CKAsset(NSUrl.FromFilename(System.IO.Path.Combine(PhotoDirectory, media.FileName ?? string.Empty))), MediaBlob);
            _Record.SetObject(media.MediaVideoBlob == null ? null : new CKAsset(NSUrl.FromFilename(media.VideoFileName)), MediaVideoBlob);
            _Record.SetObject((NSDate)media.DateTaken, DateTaken);
            _Record.SetObject((NSDate)media.LastUpdatedDate, LastUpdatedDate);
            _Record.SetObject(NSNumber.FromInt32(media.Sequence), Sequence);
        }

        #region The members its first part calls

        /// <summary>
        /// The name of the vehicle of the Id given.
        /// </summary>
        private async Task<string> GetVehicle(Guid? id)
        {
            // Loads every vehicle and takes the first whose Id matches; the result is null when
            // none matches, including when id is null.
            return (await _DbContext.GetAll<Jalvelix.EF.Models.Vehicle>()).FirstOrDefault(v => v.Id == id)?.Name;
        }

        /// <summary>
        /// The media that the record holds, its file where the record holds one.
        /// </summary>
        private MediaItem ConvertMediaItem(CKRecord record)
        {
            // Reverses SetRecord. Text fields that are missing become null. Numbers, booleans and
            // dates are read with direct casts, so those fields are expected to be present. The
            // record name must parse as a Guid, while a VehicleId that does not parse becomes
            // Guid.Empty. FilePath is the local path of the downloaded asset, or null when the
            // record has none.
            var asset = record[MediaBlob] as CKAsset;
            return new MediaItem
            {
                Id = Guid.Parse(record.RecordID.RecordName),
                Name = record[Name]?.ToString(),
                Description = record[Description]?.ToString(),
                FileName = record[FileName]?.ToString(),
                Extension = record[Extension]?.ToString(),
                FolderName = record[FolderName]?.ToString(),
                MediaFileType = (Jalvelix.Enums.MediaFileType)(int)(NSNumber)record[MediaFileType],
                Duration = ((double)(NSNumber)record[Duration]).ToString(),
                VideoFileName = record[VideoFileName]?.ToString(),
                VehicleId = Guid.TryParse(record[VehicleId]?.ToString(), out var vehicleId) ? vehicleId : Guid.Empty,
                IsPinned = ((NSNumber)record[IsPinned]).BoolValue,
                IsTagged = ((NSNumber)record[IsTagged]).BoolValue,
                FilePath = asset?.FileUrl.Path,
                DateTaken = (DateTime)(NSDate)record[DateTaken],
                LastUpdatedDate = (DateTime)(NSDate)record[LastUpdatedDate],
                Sequence = (int)(NSNumber)record[Sequence],
            };
        }

        /// <summary>
        /// Where the app keeps the photos' files.
        /// </summary>
        private static string PhotoDirectory => Xamarin.Forms.DependencyService.Get<Jalvelix.IContracts.iOS.IFileService>().GetFileDirectory();

        #endregion

        #region IMediaCloudKit

        /// <summary>
        /// Delegates to UpdateBag, and the bool result is not passed on.
        /// </summary>
        public Task UpdateMediaAsync(MediaItem media) => UpdateBag(media);

        /// <summary>
        /// A single item goes through the same path as a list.
        /// </summary>
        public Task SaveMedia(MediaItem media) => SaveMedias(new List<MediaItem> { media });

        /// <summary>
        /// The order of steps matters: files are read into the items, records are added, and only
        /// then are the items marked transmitted. If a batch throws, the marking step never runs
        /// and the items stay untransmitted.
        /// </summary>
        public async Task SaveMedias(IEnumerable<MediaItem> medias, Guid? parentId = null)
        {
            var items = medias.ToList();
            GetPhotosForTransmission(items);
            await AddEntries(items, RecordType);
            await UpdateTransmittedStatus(items);
        }

        /// <summary>
        /// Pages through every Media record in the zone.
        /// </summary>
        public Task<List<MediaItem>> GetMediaRecords() => getNewItemsFromCloudkit(RecordType);

        public Task PurgeRecord(Guid id) => DeleteMedia(new MediaItem { Id = id });

        #endregion

        #region iCloud sync

        /// <summary>
        /// Counts the local media that have not been marked transmitted.
        /// </summary>
        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<Jalvelix.EF.Models.Media>();

        /// <summary>
        /// The media not sent yet, with the names of their vehicles.
        /// </summary>
        public async Task<List<MediaItem>> GetForTransmission()
        {
            // Each item's Vehicle is set to its vehicle's name, which costs one database read per
            // item.
            var items = (await _DbContext.GetUntransmitted<Jalvelix.EF.Models.Media>()).Select(m => new MediaItem(m)).ToList();
            foreach (var item in items)
                item.Vehicle = await GetVehicle(item.VehicleId);
            return items;
        }

        /// <summary>
        /// Reads the photos' files into the items.
        /// </summary>
        public void GetPhotosForTransmission(List<MediaItem> items)
        {
            // FilePath is always set to PhotoDirectory plus FileName. MediaBlob is replaced only
            // when that file exists, and otherwise keeps whatever value it already had.
            foreach (var item in items)
            {
                item.FilePath = System.IO.Path.Combine(PhotoDirectory, item.FileName ?? string.Empty);
                if (System.IO.File.Exists(item.FilePath))
                    item.MediaBlob = System.IO.File.ReadAllBytes(item.FilePath);
            }
        }

        /// <summary>
        /// Marks the items' underlying entities as transmitted.
        /// </summary>
        public Task UpdateTransmittedStatus(List<MediaItem> items) => _DbContext.MarkTransmitted(items.Select(i => i.Media));

        public Task<List<Jalvelix.EF.Models.Media>> GetData() => _DbContext.GetAll<Jalvelix.EF.Models.Media>();

        /// <summary>
        /// Builds records for all the items with SetRecord and saves them in MaxBatchSize chunks,
        /// awaiting each chunk in turn. An error in one batch throws and stops the batches after
        /// it.
        /// </summary>
        public async Task AddEntries(List<MediaItem> items, string recordType)
        {
            var records = await NewRecords(Database, items, recordType, item => item.Id, SetRecord);
            foreach (var group in records.Chunk(MaxBatchSize))
                await BatchSaveOperation(items, items, group.ToList(), await SetRecordZone());
        }

        /// <summary>
        /// Clears _FetchedMedia, then runs query operations until CloudKit returns no cursor. The
        /// first operation matches every record of the type in RecordZoneId through a true
        /// predicate, and each later one continues from the previous cursor, so three pages take
        /// three operations. A query error throws.
        /// </summary>
        public async Task<List<MediaItem>> getNewItemsFromCloudkit(string recordType)
        {
            _FetchedMedia = new List<MediaItem>();
            CKQueryCursor nextCursor = null;
            do
            {
                var source = new TaskCompletionSource<NSError>();
                var query = nextCursor == null
                    ? new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))) { ZoneId = RecordZoneId }
                    : new CKQueryOperation(nextCursor);
                query.RecordFetchedHandler = OnPostFetched;
                // The cursor is stored before the source completes, so the loop condition reads
                // this page's value.
                query.QueryCompletionHandler = (cursor, error) => { nextCursor = cursor; source.TrySetResult(error); };
                Database.AddOperation(query);
                var queryError = await source.Task;
                if (queryError != null)
                    throw new InvalidOperationException(queryError.LocalizedDescription);
            } while (nextCursor != null);
            // Returns a copy, so a later fetch that clears _FetchedMedia does not change the
            // caller's list.
            return _FetchedMedia.ToList();
        }

        /// <summary>
        /// Applies the items' entities to the database through Sent, which passes each one through
        /// a record.
        /// </summary>
        public Task UpdateEntries(List<MediaItem> items) => _DbContext.Apply(items.Select(i => i.Media), Sent);

        /// <summary>
        /// Adds the media, with their photos' files.
        /// </summary>
        public async Task InsertEntries(List<Jalvelix.EF.Models.Media> entities)
        {
            // Copies only the files of items that the last fetch downloaded with an asset and
            // whose Id appears in entities, overwriting any existing file. The copies are made
            // before the database insert.
            foreach (var item in (_FetchedMedia ?? new List<MediaItem>()).Where(i => i.FilePath != null && entities.Any(e => e.Id == i.Id)))
            {
                System.IO.Directory.CreateDirectory(PhotoDirectory);
                System.IO.File.Copy(item.FilePath, System.IO.Path.Combine(PhotoDirectory, item.FileName), true);
            }
            await _DbContext.Insert(entities);
        }

        /// <summary>
        /// The media as iCloud holds it once this device has sent it.
        /// </summary>
        private Jalvelix.EF.Models.Media Sent(Jalvelix.EF.Models.Media media)
        {
            // Builds a record named by the upper-case Id, fills it with SetRecord and reads it
            // back with ConvertMediaItem. The entity comes back in the form the record keeps, so a
            // Duration of "1.50" returns as "1.5".
            var record = new CKRecord(RecordType, new CKRecordID(media.Id.ToString().ToUpper(), RecordZoneId));
            SetRecord(new MediaItem(media), record);
            return ConvertMediaItem(record).Media;
        }

        #endregion
    }
}
