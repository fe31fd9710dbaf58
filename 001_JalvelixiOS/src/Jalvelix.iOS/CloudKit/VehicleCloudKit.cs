/*
 * Stores vehicles as CloudKit records of the "Vehicle" type in the public database, reads them
 * back, and links them to the local database's sync state. SetRecord writes every vehicle field as
 * a string under a fixed key, and OnPostFetched parses those strings back into a Vehicle that it
 * appends to the shared _Vehicles list, so the two must stay in step. Query paths reset _Vehicles
 * and let fetched-record callbacks fill it. They follow cursors until none is left, then convert
 * the list to VehicleItem. Single-record paths swap in a fresh list and restore the old one
 * afterwards. Writes wrap CloudKit callbacks in TaskCompletionSource objects and report errors
 * through OnError before they return a failure value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.iOS.Models;
using CloudKit;
using Foundation;
using Jalvelix.iOS.Enums;
using Jalvelix.ViewModels;
using Jalvelix.Enums;
using Jalvelix.Models;

namespace Jalvelix.iOS.CloudKit
{
    public class VehicleCloudKit : CloudKitBase, IVehicleCloudKit
    {
        #region Private Constant Memeber
        
        /// <summary>
        /// Record type plus the field keys that SetRecord, OnPostFetched and the DesiredKeys lists
        /// all share. Renaming one changes the stored record layout, and records already in iCloud
        /// would then fail to parse.
        /// </summary>
        private const string RecordType = "Vehicle";
        private const string Name = "Name";
        private const string Make = "Make";
        private const string Model = "Model";
        private const string Year = "Year";
        private const string Mileage = "Mileage";
        private const string Color = "Color";
        private const string OilType = "OilType";
        private const string TireMakeSize = "TireMakeSize";
        private const string TirePressure = "TirePressure";
        private const string Engine = "Engine";
        private const string VIN = "VIN";
        private const string LicensePlate = "LicensePlate";
        private const string PurchaseDate = "PurchaseDate";
        private const string LastUpdatedDate = "LastUpdatedDate";
        private const string IsPrimaryVehicle = "IsPrimaryVehicle";
        private const string IsDeleted = "IsDeleted";

        #endregion

        #region Private Member
        /// <summary>
        /// Accumulator that OnPostFetched appends to. Each read that resets it assumes no other
        /// read is filling it at the same time, because every path shares this one list.
        /// </summary>
        private List<Vehicle> _Vehicles = new List<Vehicle>();
        CKQueryCursor postCursor = null;
        #endregion


        public VehicleCloudKit()
        {
        }
        List<Vehicle> _Data
        {
            set
            {
            }
        }
        /// <summary>
        /// Reads every vehicle record by handing a configured query to ReadVehRecords, which blocks
        /// until all cursor pages are in and then fills bag.Items.
        /// </summary>
        async Task<List<Jalvelix.Models.VehicleItem>> IVehicleCloudKit.ReadVehiclesOnlyAsync()
        {
            List<Jalvelix.Models.VehicleItem> vi = new List<Jalvelix.Models.VehicleItem>();

            CKRecordZone zone = await GetCurrentRecordZone();

            // A predicate of true matches every record of this type.
            CKQuery q = new CKQuery(RecordType, NSPredicate.FromValue(true));

            CKQueryOperation qo = new CKQueryOperation(q);
            // These are exactly the keys OnPostFetched reads. A key left out here would reach it
            // as null and make its ToString or Parse call throw.
            qo.DesiredKeys = new string[]
            {
                Name, Make,Model, Year,Mileage,
                Color,OilType, TireMakeSize,TirePressure,
                Engine,VIN,LicensePlate,PurchaseDate,
                LastUpdatedDate,IsPrimaryVehicle,IsDeleted
            };

            // Newest records first, ordered by the system creation date.
            qo.Query.Sorts = new[] { new NSSortDescriptor("CreationDate", false) };

            qo.QueryCompletionHandler = (_Cursor, _Error) =>
            {
                OnBatchFetchCompleted(_Cursor, _Error);
            };

            qo.RecordFetchedHandler = (record) =>
            {
                OnRecordFetched(record);
            };

            BagCompletionItem<Jalvelix.Models.VehicleItem> bag = new BagCompletionItem<Jalvelix.Models.VehicleItem>();
            bag.Items = new List<Jalvelix.Models.VehicleItem>(0);

            // ReadVehRecords blocks on a wait handle, so it runs on a separate task. bag.Items is
            // set inside it before the continuation runs.
            await Task.Factory.StartNew(() => ReadVehRecords(vi, qo, bag)).ContinueWith((t) =>
            {
                postCursor = null;

            });

            return bag.Items;
        }
        /// <summary>
        /// Fetches one record by its id and converts it to a VehicleItem. If the fetch fails or
        /// finds nothing, it returns an empty VehicleItem built by the parameterless constructor.
        /// </summary>
        async Task<Jalvelix.Models.VehicleItem> IVehicleCloudKit.ReadVehicleAsync(Guid id)
        {
            CKRecordZone zone = await GetCurrentRecordZone();

            Jalvelix.Models.VehicleItem item = new Jalvelix.Models.VehicleItem();
            TaskCompletionSource<CKRecord> fetchSource = new TaskCompletionSource<CKRecord>();

            // The record name is the upper-case GUID text, matching how the write paths name
            // records. With no zone ID given, the record ID refers to the default zone.
            CKRecordID recid = new CKRecordID(id.ToString().ToUpper());

            PublicCloudDatabase.FetchRecord(
                recid,
                (record, err) =>
                {
                    // error in fetching record, Example: error will be raised if Id not found.
                    if (err != null)
                    {
                        this.OnError(this, new Events.LocalStorageEventArgs { Error = err });
                        fetchSource.TrySetResult(null);
                        return;
                    }
                    if (record == null)
                    {
                        // A callback with neither an error nor a record is reported as an error
                        // too, and it completes with null just like a failed fetch.
                        this.OnError(this, new Events.LocalStorageEventArgs { Error = new NSError(new NSString("-1"), -1) });
                        fetchSource.TrySetResult(null);
                        return;
                    }

                    fetchSource.TrySetResult(record);
                }
                );

            CKRecord fetched = await fetchSource.Task;
            if (fetched != null)
            {
                // OnPostFetched only appends to _Vehicles. A fresh list guarantees that index 0 is
                // this record, and restoring the previous list leaves any earlier read result
                // unchanged.
                var previous = _Vehicles;
                _Vehicles = new List<Vehicle>();
                OnPostFetched(fetched);
                item = new Jalvelix.Models.VehicleItem(_Vehicles[0]);
                _Vehicles = previous;
            }

            return item;
        }

        /// <summary>
        /// Adds a VehicleItem Record in  iCloud Records.
        /// </summary>
        /// <param name="item">Item.</param>
        async Task<bool> IVehicleCloudKit.AddVehicleAsync(Jalvelix.Models.VehicleItem item)
        {
            CKRecordZone zone = await GetCurrentRecordZone();

            // The upper-case GUID becomes the record name in the current zone, so the same item
            // always maps to the same record ID.
            CKRecord record = new CKRecord(RecordType, new CKRecordID(item.Id.ToString().ToUpper(), zone.ZoneId));

            // SetRecord is a pure field copy. Every field is written as text before the save.
            SetRecord(item, record);
            TaskCompletionSource<bool> saved = new TaskCompletionSource<bool>();

            PublicCloudDatabase.SaveRecord(
                record,
                (r, e) =>
                {
                    if (e != null)
                    {
                        OnError(this, new Events.LocalStorageEventArgs { Error = e });
                        saved.TrySetResult(false);
                        return;
                    }
                    Console.WriteLine("Success");
                    saved.TrySetResult(true);
                }
            );

            return await saved.Task;
        }

        /// <summary>
        /// Deletes the record named by the upper-case GUID. It returns false and reports through
        /// OnError if CloudKit returns an error.
        /// </summary>
        async Task<bool> IVehicleCloudKit.DeleteVehicleAsync(Guid id)
        {
            CKRecordZone zone = await GetCurrentRecordZone();

            CKRecordID recordId = new CKRecordID(id.ToString().ToUpper());
            TaskCompletionSource<bool> deleted = new TaskCompletionSource<bool>();

            PublicCloudDatabase.DeleteRecord(recordId, (CKRecordID arg1, NSError arg2) =>
            {
                if (arg2 != null)
                {
                    OnError(this, new Events.LocalStorageEventArgs { Error = arg2 });
                    deleted.TrySetResult(false);
                    return;
                }
                Console.WriteLine($"Success deleted record id is {arg1}");
                deleted.TrySetResult(true);
            });

            return await deleted.Task;
        }
        async Task<Error> IVehicleCloudKit.UpdateVehicleAsync(Jalvelix.Models.VehicleItem item)
        {
            Error result = Error.Sucess;
            CKRecordZone zone = await GetCurrentRecordZone();

            // This record is built only to obtain its ID. The fields are later written onto the
            // record fetched from the server instead.
            CKRecord _Vehicle = new CKRecord(RecordType, new CKRecordID(item.Id.ToString().ToUpper(), zone.ZoneId));
            TaskCompletionSource<Error> updated = new TaskCompletionSource<Error>();

            // Dummy Read
            PublicCloudDatabase.FetchRecord
                (_Vehicle.ID,
                (record, err) =>
                {
                    if (err != null)
                    {
                        OnError(this, new Events.LocalStorageEventArgs { Error = err });
                        updated.TrySetResult(Error.Failure);
                        return;
                    }

                    // Writing the new values onto the fetched record, not a fresh CKRecord, makes
                    // the save apply to the record as the server currently holds it.
                    SetRecord(item, record);

                    PublicCloudDatabase.SaveRecord(record, (record1, err1) =>
                    {
                        // Error in updating record.
                        if (err1 != null)
                        {
                            OnError(this, new Events.LocalStorageEventArgs { Error = err1 });
                            updated.TrySetResult(Error.Failure);
                            return;
                        }
                        Console.WriteLine($"Successfully updated a record {record1.ID}");
                        updated.TrySetResult(Error.Sucess);
                    });
                });

            result = await updated.Task;
            return result;
        }
        /// <summary>
        /// Fetches each item's server record, copies the item's fields onto it, and saves the
        /// fetched records in groups of up to UploadStepSize. The returned task completes only
        /// after the last fetch callback and all group saves.
        /// </summary>
        Task<Error> IVehicleCloudKit.UpdateVehiclesAsync(List<Jalvelix.Models.VehicleItem> bags)
        {
            List<CKRecord> _ItemsInGroup = new List<CKRecord>
            {
                Capacity = UploadStepSize
            };

            List<CKRecord> remainingItems = new List<CKRecord>(bags.Count);
            List<Error> errors = new List<Error>(0);
            TaskCompletionSource<Error> source = new TaskCompletionSource<Error>();
            List<Task<Error>> saves = new List<Task<Error>>();
            // Counts fetch callbacks still outstanding. The last callback to arrive, whether it
            // succeeded or failed, flushes the final partial group and completes the result.
            int pending = bags.Count;

            // With no items no callback ever runs, so the result is completed here as success.
            if (bags.Count == 0)
                source.TrySetResult(Error.Sucess);

            for (int ctr = 0; ctr < bags.Count; ctr++)
            {
                // Declared inside the loop so each fetch callback captures its own item; the
                // shared loop counter would not give each callback its own item.
                Jalvelix.Models.VehicleItem current = bags[ctr];

                CKRecord _Vehicle = new CKRecord(RecordType, new CKRecordID(current.Id.ToString().ToUpper(), RecordZoneId));

                // Dummy Read
                PublicCloudDatabase.FetchRecord
                    (_Vehicle.ID,
                    (record, err) =>
                    {
                        // Fetch callbacks may arrive concurrently. The lock serializes every
                        // change to the group, the counters and the saves list.
                        lock (remainingItems)
                        {
                            if (err != null)
                            {
                                OnError(this, new Events.LocalStorageEventArgs { Error = err });
                                errors.Add(Error.Failure);
                            }
                            else
                            {
                                SetRecord(current, record);
                                _ItemsInGroup.Add(record);
                                remainingItems.Add(record);
                            }

                            // Example with UploadStepSize 2 and five items that all fetch
                            // successfully: groups of 2 flush after the 2nd and 4th callbacks, and
                            // the last record flushes when pending reaches 0.
                            pending--;
                            if (_ItemsInGroup.Count < UploadStepSize && pending > 0)
                                return;

                            // copy all remaining items into list.

                            List<CKRecord> _Group = new List<CKRecord>(_ItemsInGroup.Count);
                            // The group is copied before _ItemsInGroup is replaced, so the save
                            // operation owns a list that later callbacks cannot change.
                            _Group.AddRange(_ItemsInGroup);

                            _ItemsInGroup.Clear();
                            _ItemsInGroup = null;
                            _ItemsInGroup = new List<CKRecord>(UploadStepSize);

                            // A flush can find an empty group when the final callbacks were all
                            // fetch errors. No save is started in that case.
                            if (_Group.Count > 0)
                            {
                                TaskCompletionSource<Error> groupSource = new TaskCompletionSource<Error>();
                                saves.Add(groupSource.Task);
                                ExcecuteSaveOperation(_Group, groupSource);
                            }

                            // If every fetch failed, saves is empty and WhenAll completes at once;
                            // the recorded errors still make the result Failure.
                            if (pending == 0)
                                Task.WhenAll(saves).ContinueWith(t => source.TrySetResult(errors.Count == 0 && t.Result.All(r => r == Error.Sucess) ? Error.Sucess : Error.Failure));
                        }
                    });
            }

            return source.Task;
        }

        /// <summary>
        /// Runs the same full query and paging as ReadVehiclesOnlyAsync. The predicate matches
        /// every vehicle record.
        /// </summary>
        async Task<List<VehicleItem>> IVehicleCloudKit.ReadVehiclesAsync(Guid id)
        {
            List<Jalvelix.Models.VehicleItem> vi = new List<Jalvelix.Models.VehicleItem>();

            CKRecordZone zone = await GetCurrentRecordZone();

            CKQueryOperation qo = new CKQueryOperation(new CKQuery(RecordType, NSPredicate.FromValue(true)));

            qo.DesiredKeys = new string[]
            {
                Name, Make,Model, Year,Mileage,
                Color,OilType, TireMakeSize,TirePressure,
                Engine,VIN,LicensePlate,PurchaseDate,
                LastUpdatedDate,IsPrimaryVehicle,IsDeleted
            };

            qo.Query.Sorts = new[] { new NSSortDescriptor("CreationDate", false) };

            qo.QueryCompletionHandler = (_Cursor, _Error) =>
            {
                OnBatchFetchCompleted(_Cursor, _Error);
            };

            qo.RecordFetchedHandler = (record) =>
            {
                OnRecordFetched(record);
            };

            BagCompletionItem<Jalvelix.Models.VehicleItem> bag = new BagCompletionItem<Jalvelix.Models.VehicleItem>();
            bag.Items = new List<Jalvelix.Models.VehicleItem>(0);

            // With ConfigureAwait(false), the return can resume on a thread-pool thread rather
            // than the caller's context.
            await Task.Factory.StartNew(() => ReadVehRecords(vi, qo, bag)).ContinueWith((t) =>
            {
                postCursor = null;

            }).ConfigureAwait(false);

            return bag.Items;

        }

        /// <summary>
        /// Saves the group with one CKModifyRecordsOperation, with nothing to delete. The result is
        /// delivered through the given source by OnSaveBatchCompleted.
        /// </summary>
        private void ExcecuteSaveOperation(List<CKRecord> _Group, TaskCompletionSource<Jalvelix.iOS.Enums.Error> source)
        {
            var operation = new CKModifyRecordsOperation(_Group.ToArray());

            operation.ModifyRecordsCompletionHandler = (savedRecords, ids, operationError) => {

                OnSaveBatchCompleted(savedRecords, ids, operationError, source);

            };

            PublicCloudDatabase.AddOperation(operation);
        }

        /// <summary>
        /// Uses SetResult, which throws if the source is already complete, so each source must be
        /// passed to only one operation.
        /// </summary>
        void OnSaveBatchCompleted(CKRecord[] savedRecords,
                                    CKRecordID[] deletedRecordIds,
                                    NSError operationError,
                                    TaskCompletionSource<Error> source)
        {
            if (operationError == null)
            {
                source.SetResult(Error.Sucess);
            }
            else
            {
                this.OnError(this, new Events.LocalStorageEventArgs { Error = operationError });
                source.SetResult(Error.Failure);
            }
        }

        #region Batches



        /// <summary>
        /// Runs one query page, parsing each record into _Vehicles. The completion result is built
        /// by the four-argument OnBatchCompleted.
        /// </summary>
        public void ExcecuteQueryOperation(CKQueryOperation queryoperation,
                                                NSOperationQueue operationQueue,
                                                TaskCompletionSource<BagCompletionItem<Vehicle>> source)
        {
            queryoperation.RecordFetchedHandler = (postRecord) => OnPostFetched(postRecord);

            queryoperation.QueryCompletionHandler = (cursor, operationError) =>
            {
                OnBatchCompleted(cursor, operationError, operationQueue, source);

            };

            PublicCloudDatabase.AddOperation(queryoperation);
        }

        /// <summary>
        /// Converts a record's text fields back into a Vehicle and appends it to _Vehicles. Every
        /// key must be present and hold text these parsers accept; otherwise the call throws.
        /// </summary>
        void OnPostFetched(CKRecord item)
        {
            if (item == null)
                return;

            // The values read back are what SetRecord wrote. For example, a null Year was stored
            // as "0" and comes back as 0, and "True" or "False" parse back through bool.Parse.
            _Vehicles.Add(new Vehicle
            {
                Id = Guid.Parse(item.ID.RecordName),
                Name = item.ValueForKey((NSString)Name).ToString(),
                Make = item.ValueForKey((NSString)Make).ToString(),
                Model = item.ValueForKey((NSString)Model).ToString(),
                Year = int.Parse(item.ValueForKey((NSString)Year).ToString()),
                Mileage = int.Parse(item.ValueForKey((NSString)Mileage).ToString()),
                Color = item.ValueForKey((NSString)Color).ToString(),
                OilType = item.ValueForKey((NSString)OilType).ToString(),
                TireMakeSize = item.ValueForKey((NSString)TireMakeSize).ToString(),
                TirePressure = item.ValueForKey((NSString)TirePressure).ToString(),
                Engine = item.ValueForKey((NSString)Engine).ToString(),
                VIN = item.ValueForKey((NSString)VIN).ToString(),
                LicensePlate = item.ValueForKey((NSString)LicensePlate).ToString(),
                PurchaseDate = DateTime.Parse(item.ValueForKey((NSString)PurchaseDate).ToString()),
                LastUpdatedDate = item.ValueForKey((NSString)LastUpdatedDate).ToString(),
                IsPrimaryVehicle = bool.Parse(item.ValueForKey((NSString)IsPrimaryVehicle).ToString()),
                IsDeleted = bool.Parse(item.ValueForKey((NSString)IsDeleted).ToString()),
            });

            _Data = _Vehicles;
        }

        /// <summary>
        /// Does not follow the cursor. On success, the result holds a copy of whatever _Vehicles
        /// contains when this page completes.
        /// </summary>
        void OnBatchCompleted(CKQueryCursor cursor,
                                 NSError operationError,
                                 NSOperationQueue operationQueue,
                                 TaskCompletionSource<BagCompletionItem<Vehicle>> source)
        {
            if (operationError != null)
            {
                // On an error the result carries FailedToFetch and leaves Items unset.
                source.SetResult(new BagCompletionItem<Vehicle>
                {
                    Error = (Error.FailedToFetch)
                });
                return;
            }
            source.SetResult(new BagCompletionItem<Vehicle>
            {
                Error = Error.Sucess,
                Items = new List<Vehicle>(_Vehicles)
            });
        }


        #endregion

        #region Transform

        /// <summary>
        /// Writes every vehicle field onto the record as an NSString under its key constant.
        /// Numbers, dates and flags go through ToString, so OnPostFetched must parse them back with
        /// matching parsers.
        /// </summary>
        static void SetRecord(Jalvelix.Models.VehicleItem vehicle, CKRecord _ContactRecord)
        {
            _ContactRecord.SetObjectForKey(new NSString(vehicle.Name), (NSString)Name);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.Make), (NSString)Make);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.Model), (NSString)Model);
            // Null Year or Mileage is stored as "0", so after a round trip it reads back as 0, not
            // null.
            _ContactRecord.SetObjectForKey(new NSString((vehicle.Year ?? 0).ToString()), (NSString)Year);
            _ContactRecord.SetObjectForKey(new NSString((vehicle.Mileage ?? 0).ToString()), (NSString)Mileage);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.Color), (NSString)Color);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.OilType), (NSString)OilType);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.TireMakeSize), (NSString)TireMakeSize);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.TirePressure), (NSString)TirePressure);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.Engine), (NSString)Engine);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.VIN), (NSString)VIN);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.LicensePlate), (NSString)LicensePlate);
            // DateTime text from ToString uses the current culture and drops sub-second detail.
            // DateTime.Parse reads it back under the same culture rules.
            _ContactRecord.SetObjectForKey(new NSString(vehicle.PurchaseDate.ToString()), (NSString)PurchaseDate);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.LastUpdatedDate.ToString()), (NSString)LastUpdatedDate);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.IsPrimaryVehicle.ToString()), (NSString)IsPrimaryVehicle);
            _ContactRecord.SetObjectForKey(new NSString(vehicle.IsDeleted.ToString()), (NSString)IsDeleted);

        }
        #endregion

        #region The members its first part calls

        /// <summary>
        /// Ignores the sender and passes the CloudKit error on to DisplayOptrationErrorInformation.
        /// </summary>
        void OnError(object sender, Events.LocalStorageEventArgs e)
        {
            DisplayOptrationErrorInformation(e.Error);
        }

        /// <summary>
        /// Skips null records before handing the record to the parser.
        /// </summary>
        void OnRecordFetched(CKRecord record)
        {
            if (record != null)
                OnPostFetched(record);
        }

        /// <summary>
        /// Forwards only the error. The cursor is handled by the wrapper that ReadVehRecords
        /// installs.
        /// </summary>
        void OnBatchFetchCompleted(CKQueryCursor cursor, NSError error)
        {
            OnBatchCompleted(error);
        }

        /// <summary>
        /// Runs the query; the vehicles it fetched go into the bag (and vi).
        /// </summary>
        void ReadVehRecords(List<VehicleItem> vi, CKQueryOperation qo, BagCompletionItem<VehicleItem> bag)
        {
            // The event is set only when a page completes without a cursor, which releases the
            // blocking wait below.
            var done = new System.Threading.ManualResetEventSlim();
            var completion = qo.QueryCompletionHandler;
            // Wraps the existing completion handler. When a cursor comes back, a follow-up
            // operation reuses this same wrapper, so paging continues until the last page.
            qo.QueryCompletionHandler = (cursor, error) =>
            {
                completion?.Invoke(cursor, error);
                // Only the cursor is checked here. A completion that reports an error and has no
                // cursor still releases the wait, and the records fetched so far are returned.
                if (cursor != null)
                    PublicCloudDatabase.AddOperation(new CKQueryOperation(cursor) { DesiredKeys = qo.DesiredKeys, RecordFetchedHandler = qo.RecordFetchedHandler, QueryCompletionHandler = qo.QueryCompletionHandler });
                else
                    done.Set();
            };
            // Reset before the first operation starts, so the result holds only this query's
            // records.
            _Vehicles = new List<Vehicle>();
            PublicCloudDatabase.AddOperation(qo);
            // Blocks this thread until the final page completes. That is why the callers run this
            // method on a separate task.
            done.Wait();
            bag.Items = _Vehicles.Select(v => new VehicleItem(v)).ToList();
            vi.AddRange(bag.Items);
        }

        #endregion

        #region IVehicleCloudKit

        public async Task SaveVehicle(VehicleItem vehicle)
        {
            // Takes the same path as a batch of one.
            await SaveVehicles(new List<VehicleItem> { vehicle });
        }

        public async Task SaveVehicles(List<VehicleItem> vehicles)
        {
            await AddEntries(vehicles, RecordType);
            // Runs only if AddEntries did not throw, so items are marked transmitted only after
            // every batch has been saved.
            await UpdateTransmittedStatus(vehicles.Select(v => v.ToEF()).ToList());
        }

        public async Task<List<Vehicle>> GetVehicleRecords()
        {
            // Reads every record through cursor paging, then converts each item to its EF entity.
            return (await getNewItemsFromCloudkit(RecordType)).Select(v => v.ToEF()).ToList();
        }

        public async Task PurgeRecord(Guid id)
        {
            await DeleteRecordAsync(PublicCloudDatabase, id);
        }

        public Task<bool> DoesRecordExist(VehicleItem item) => DoesRecordExist(item.Id);

        public async Task<bool> DoesRecordExist(Guid id)
        {
            var source = new TaskCompletionSource<bool>();
            // Any error, including a network failure, gives false. True is returned only when a
            // record actually came back.
            PublicCloudDatabase.FetchRecord(new CKRecordID(id.ToString().ToUpper(), RecordZoneId), (record, error) => source.TrySetResult(record != null));
            return await source.Task;
        }

        #endregion

        #region iCloud sync

        public Task<int> GetUntransmittedCount() => _DbContext.CountUntransmitted<Vehicle>();

        public Task<List<Vehicle>> GetForTransmission() => _DbContext.GetUntransmitted<Vehicle>();

        public Task UpdateTransmittedStatus(List<Vehicle> vehicles) => _DbContext.MarkTransmitted(vehicles);

        public Task<List<Vehicle>> GetData(VehicleSearchParameters searchParameters) => _DbContext.GetAll<Vehicle>();

        public async Task AddEntries(List<VehicleItem> items, string recordType)
        {
            // NewRecords builds a record for each item, naming it by item.Id and filling it with
            // SetRecord.
            var records = await NewRecords(PublicCloudDatabase, items, recordType, item => item.Id, SetRecord);
            // Batches are saved one after another. For example, with MaxBatchSize 100, 250 records
            // go up as 100, 100 and 50.
            foreach (var group in records.Chunk(MaxBatchSize))
            {
                var source = new TaskCompletionSource<Error>();
                ExcecuteSaveOperation(group.ToList(), source);
                // The first failed batch throws, and batches saved before it stay in iCloud.
                if (await source.Task != Error.Sucess)
                    throw new InvalidOperationException("iCloud did not save the vehicles.");
            }
        }

        /// <summary>
        /// Pages through every record of the given type, awaiting each page before starting the
        /// next, and returns the parsed vehicles.
        /// </summary>
        public async Task<List<VehicleItem>> getNewItemsFromCloudkit(string recordType)
        {
            // Reset so that the returned list holds only the records from this read.
            _Vehicles = new List<Vehicle>();
            CKQueryCursor nextCursor = null;
            do
            {
                var source = new TaskCompletionSource<NSError>();
                var query = nextCursor == null
                    ? new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true)))
                    : new CKQueryOperation(nextCursor);
                // With no DesiredKeys set, each record comes back with all its fields, which
                // OnPostFetched needs.
                query.RecordFetchedHandler = OnPostFetched;
                // nextCursor is set before the source completes, so the loop condition sees this
                // page's cursor after the await.
                query.QueryCompletionHandler = (cursor, error) => { nextCursor = cursor; source.TrySetResult(error); };
                PublicCloudDatabase.AddOperation(query);
                var queryError = await source.Task;
                // A page error stops paging and throws. The vehicles already parsed are not
                // returned.
                if (queryError != null)
                    throw new InvalidOperationException(queryError.LocalizedDescription);
            } while (nextCursor != null);
            return _Vehicles.Select(v => new VehicleItem(v)).ToList();
        }

        /// <summary>
        /// Sent is passed as the conversion step, so each stored entity takes the form it has after
        /// a round trip through the record format.
        /// </summary>
        public Task UpdateEntries(List<VehicleItem> items) => _DbContext.Apply(items.Select(i => i.ToEF()), Sent);

        public Task InsertEntries(List<Vehicle> entities) => _DbContext.Insert(entities);

        /// <summary>
        /// The vehicle as iCloud holds it once this device has sent it.
        /// </summary>
        Vehicle Sent(Vehicle vehicle)
        {
            // Builds the record that SetRecord would send, then parses it back with OnPostFetched.
            // For example, a null Mileage comes back as 0.
            var record = new CKRecord(RecordType, new CKRecordID(vehicle.Id.ToString().ToUpper(), RecordZoneId));
            SetRecord(new VehicleItem(vehicle), record);
            // The swap keeps _Vehicles from a read in progress intact while the single-record
            // parse runs.
            var fetched = _Vehicles;
            _Vehicles = new List<Vehicle>();
            OnPostFetched(record);
            var sent = _Vehicles[0];
            _Vehicles = fetched;
            return sent;
        }

        #endregion
    }
}
