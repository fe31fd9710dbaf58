// Stand-in for Xamarin.iOS' CloudKit (Apple's iCloud server, not reachable here): a small working replacement that
// keeps each container's public and private database on this machine, a file per record, and answers saves,
// fetches, queries (by the predicates the app builds), deletes and subscriptions (a file each) from them.
//
// Its folder is the one that XAMARIN_IOS_CLOUDKIT names, else "CloudKit" in the app's data folder. Two app data
// folders that name one CloudKit folder stand in for two devices on one iCloud account. An operation runs at once,
// on the thread that adds it; a query answers with all its records at once (no cursor). An asset's file is copied
// into the folder when its record is saved. A remote notification comes as iOS delivers it: by calling the app
// delegate (a test plays that part). As CloudKit does, a save whose policy is IfServerRecordUnchanged (a database's
// SaveRecord, an operation's default) refuses a new record (one not fetched from the server) under a name that exists,
// with the server-record-changed error; an operation's completion gets the error of the first record refused.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Foundation;

namespace CloudKit
{
    public enum CKAccountStatus : long
    {
        CouldNotDetermine = 0,
        Available = 1,
        Restricted = 2,
        NoAccount = 3
    }

    public enum CKErrorCode : long
    {
        InternalError = 1,
        NetworkUnavailable = 3,
        NetworkFailure = 4,
        ServiceUnavailable = 6,
        UnknownItem = 11,
        ServerRecordChanged = 14,
        ZoneBusy = 23,
        LimitExceeded = 27,
        UserDeletedZone = 28,
        ZoneNotFound = 26
    }

    public enum CKRecordSavePolicy : long
    {
        SaveIfServerRecordUnchanged = 0,
        SaveChangedKeys = 1,
        SaveAllKeys = 2,
        IfServerRecordUnchanged = SaveIfServerRecordUnchanged,
        ChangedKeys = SaveChangedKeys,
        AllKeys = SaveAllKeys
    }

    public class CKContainer : NSObject
    {
        static readonly ConcurrentDictionary<string, CKContainer> _Containers = new ConcurrentDictionary<string, CKContainer>();

        CKContainer(string identifier)
        {
            ContainerIdentifier = identifier;
            PrivateCloudDatabase = new CKDatabase(this, "private");
            PublicCloudDatabase = new CKDatabase(this, "public");
        }

        public string ContainerIdentifier { get; }

        public CKDatabase PrivateCloudDatabase { get; }

        public CKDatabase PublicCloudDatabase { get; }

        /// <summary>
        /// The app's container.
        /// </summary>
        public static CKContainer DefaultContainer => FromIdentifier("iCloud.default");

        public static CKContainer FromIdentifier(string containerIdentifier) => _Containers.GetOrAdd(containerIdentifier, id => new CKContainer(id));

        // The host runs no task in the background: the task's work runs as it comes.
        public nint StartBackgroundTask(string name, string description, int seconds, Action proceedBackgroundHandler) => 1;

        /// <summary>
        /// The folder that holds the container's databases.
        /// </summary>
        internal string Folder
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("XAMARIN_IOS_CLOUDKIT") ?? Path.Combine(AppFolder.Path, "CloudKit");
                return Path.Combine(root, string.Concat(ContainerIdentifier.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c)));
            }
        }
    }

    public class CKDatabase : NSObject
    {
        readonly object _Lock = new object();

        internal CKDatabase(CKContainer container, string scope)
        {
            Container = container;
            Scope = scope;
        }

        internal CKContainer Container { get; }

        internal string Scope { get; }

        string Folder => Path.Combine(Container.Folder, Scope);

        // The database's subscriptions, a file each, named by its id.
        string SubscriptionsFolder => Path.Combine(Folder, "subscriptions");

        #region Operations

        public void AddOperation(CKDatabaseOperation operation)
        {
            operation.Database ??= this;
            operation.Main();
        }

        public void Add(CKDatabaseOperation operation) => AddOperation(operation);

        public void FetchRecord(CKRecordID recordId, Action<CKRecord, NSError> completionHandler)
        {
            var record = Read(recordId);
            completionHandler(record, record == null ? new NSError(new NSString("CKErrorDomain"), (nint)(long)CKErrorCode.UnknownItem) : null);
        }

        public void SaveRecord(CKRecord record, Action<CKRecord, NSError> completionHandler)
        {
            var error = Write(record, CKRecordSavePolicy.IfServerRecordUnchanged);
            completionHandler(error == null ? record : null, error);
        }

        public void DeleteRecord(CKRecordID recordId, Action<CKRecordID, NSError> completionHandler)
        {
            Delete(recordId);
            completionHandler(recordId, null);
        }

        /// <summary>
        /// Any zone ID gives a zone here, whether or not that zone exists; CloudKit fails the fetch
        /// of a missing zone with the zone-not-found error.
        /// </summary>
        public Task<CKRecordZone> FetchRecordZoneAsync(CKRecordZoneID zoneId) => Task.FromResult(new CKRecordZone(zoneId));

        public void SaveSubscription(CKSubscription subscription, Action<CKSubscription, NSError> completionHandler)
        {
            lock (_Lock)
            {
                Directory.CreateDirectory(SubscriptionsFolder);
                File.WriteAllText(Path.Combine(SubscriptionsFolder, subscription.SubscriptionID + ".json"), StoredSubscription.Save(subscription));
            }
            completionHandler(subscription, null);
        }

        public void FetchAllSubscriptions(Action<CKSubscription[], NSError> completionHandler)
        {
            CKSubscription[] subscriptions;
            lock (_Lock)
            {
                subscriptions = !Directory.Exists(SubscriptionsFolder) ? new CKSubscription[0] : Directory.GetFiles(SubscriptionsFolder, "*.json")
                    .Select(path => StoredSubscription.Load(Path.GetFileNameWithoutExtension(path), File.ReadAllText(path)))
                    .ToArray();
            }
            completionHandler(subscriptions, null);
        }

        #endregion

        #region The records on this machine

        // A record's file is named by its record name, whatever the letters' case.
        string PathOf(CKRecordID recordId)
            => Path.Combine(Folder, string.Concat(recordId.RecordName.ToLowerInvariant().Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c)) + ".json");

        internal CKRecord Read(CKRecordID recordId)
        {
            lock (_Lock)
            {
                var path = PathOf(recordId);
                return File.Exists(path) ? StoredRecord.Load(File.ReadAllText(path)) : null;
            }
        }

        internal IEnumerable<CKRecord> ReadAll(string recordType)
        {
            lock (_Lock)
            {
                if (!Directory.Exists(Folder))
                    return new CKRecord[0];
                return Directory.GetFiles(Folder, "*.json")
                    .Select(path => StoredRecord.Load(File.ReadAllText(path)))
                    .Where(record => record.RecordType == recordType)
                    .OrderBy(record => record.CreationDate)
                    .ToList();
            }
        }

        // The error that refuses the save, else none.
        internal NSError Write(CKRecord record, CKRecordSavePolicy savePolicy)
        {
            lock (_Lock)
            {
                Directory.CreateDirectory(Folder);
                var path = PathOf(record.RecordID);
                // Only a record never fetched or saved is refused here. A fetched record is
                // written even when another device has saved a newer one since then, whereas
                // CloudKit compares change tags and refuses such a save with the
                // server-record-changed error.
                if (File.Exists(path) && !record.Fetched && savePolicy == CKRecordSavePolicy.IfServerRecordUnchanged)
                    return new NSError(new NSString("CKErrorDomain"), (nint)(long)CKErrorCode.ServerRecordChanged);
                if (File.Exists(path))
                    record.CreationDate = StoredRecord.Load(File.ReadAllText(path)).CreationDate;
                record.ModificationDate = DateTime.UtcNow;
                // Every save that passes writes the whole record, replacing all the values on
                // file. With ChangedKeys, CloudKit sends only the changed keys and keeps the
                // others the server already holds.
                File.WriteAllText(path, StoredRecord.Save(record, Path.Combine(Container.Folder, "assets")));
                record.Fetched = true;
                return null;
            }
        }

        internal bool Delete(CKRecordID recordId)
        {
            lock (_Lock)
            {
                var path = PathOf(recordId);
                if (!File.Exists(path))
                    return false;
                File.Delete(path);
                return true;
            }
        }

        #endregion
    }

    /// <summary>
    /// A record as its file holds it: its type, name, dates and values, each value with its kind.
    /// </summary>
    static class StoredRecord
    {
        class Value
        {
            public string Kind { get; set; }
            public string Text { get; set; }
        }

        class Stored
        {
            public string RecordType { get; set; }
            public string RecordName { get; set; }
            public string ZoneName { get; set; }
            public DateTime CreationDate { get; set; }
            public DateTime ModificationDate { get; set; }
            public Dictionary<string, Value> Values { get; set; } = new Dictionary<string, Value>();
        }

        public static string Save(CKRecord record, string assetsFolder)
        {
            var stored = new Stored
            {
                RecordType = record.RecordType,
                RecordName = record.RecordID.RecordName,
                ZoneName = record.RecordID.ZoneID?.ZoneName,
                CreationDate = record.CreationDate,
                ModificationDate = record.ModificationDate,
            };
            foreach (var pair in record.Values)
            {
                switch (pair.Value)
                {
                    case null:
                        break;
                    case NSString text:
                        stored.Values[pair.Key] = new Value { Kind = "string", Text = text };
                        break;
                    case NSNumber number:
                        // Every number is kept as a double, so an integer above 2^53 comes back
                        // rounded, unlike CloudKit, which keeps 64-bit integers exact.
                        stored.Values[pair.Key] = new Value { Kind = "number", Text = number.DoubleValue.ToString("R", CultureInfo.InvariantCulture) };
                        break;
                    case NSDate date:
                        stored.Values[pair.Key] = new Value { Kind = "date", Text = ((DateTime)date).ToString("o", CultureInfo.InvariantCulture) };
                        break;
                    case NSData data:
                        stored.Values[pair.Key] = new Value { Kind = "data", Text = Convert.ToBase64String(data.ToArray()) };
                        break;
                    case CKAsset asset:
                        stored.Values[pair.Key] = new Value { Kind = "asset", Text = asset.Keep(assetsFolder) };
                        break;
                    case CKRecordID reference:
                        stored.Values[pair.Key] = new Value { Kind = "reference", Text = reference.RecordName };
                        break;
                    // A value of any other kind, such as an array, is written as its text and
                    // comes back as a string, while CloudKit keeps it as the kind it was.
                    default:
                        stored.Values[pair.Key] = new Value { Kind = "string", Text = pair.Value.ToString() };
                        break;
                }
            }
            return JsonSerializer.Serialize(stored);
        }

        public static CKRecord Load(string json)
        {
            var stored = JsonSerializer.Deserialize<Stored>(json);
            var zone = stored.ZoneName == null ? null : new CKRecordZoneID(stored.ZoneName);
            var record = new CKRecord(stored.RecordType, new CKRecordID(stored.RecordName, zone))
            {
                CreationDate = stored.CreationDate,
                ModificationDate = stored.ModificationDate,
                Fetched = true,
            };
            foreach (var pair in stored.Values)
            {
                record.Values[pair.Key] = pair.Value.Kind switch
                {
                    "number" => new NSNumber(double.Parse(pair.Value.Text, CultureInfo.InvariantCulture)),
                    "date" => (NSDate)DateTime.Parse(pair.Value.Text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                    "data" => NSData.FromArray(Convert.FromBase64String(pair.Value.Text)),
                    "asset" => new CKAsset(new NSUrl(pair.Value.Text)),
                    "reference" => new CKRecordID(pair.Value.Text),
                    _ => new NSString(pair.Value.Text),
                };
            }
            return record;
        }
    }

    /// <summary>
    /// A query subscription as its file holds it: its record type, predicate, options and notification.
    /// </summary>
    static class StoredSubscription
    {
        class Stored
        {
            public string RecordType { get; set; }
            public string Predicate { get; set; }
            public CKQuerySubscriptionOptions Options { get; set; }
            public bool ShouldSendContentAvailable { get; set; }
        }

        public static string Save(CKSubscription subscription)
        {
            var query = subscription as CKQuerySubscription;
            return JsonSerializer.Serialize(new Stored
            {
                RecordType = query?.RecordType,
                Predicate = query?.Predicate?.PredicateFormat,
                Options = query?.Options ?? 0,
                ShouldSendContentAvailable = subscription.NotificationInfo?.ShouldSendContentAvailable == true,
            });
        }

        public static CKSubscription Load(string subscriptionId, string json)
        {
            var stored = JsonSerializer.Deserialize<Stored>(json);
            return new CKQuerySubscription(stored.RecordType, NSPredicate.FromFormat(stored.Predicate), stored.Options)
            {
                SubscriptionID = subscriptionId,
                NotificationInfo = new CKNotificationInfo { ShouldSendContentAvailable = stored.ShouldSendContentAvailable },
            };
        }
    }

    public class CKRecordZoneID : NSObject
    {
        public CKRecordZoneID(string zoneName)
        {
            ZoneName = zoneName;
        }

        public string ZoneName { get; }
    }

    public class CKRecordZone : NSObject
    {
        public CKRecordZone(string zoneName) : this(new CKRecordZoneID(zoneName))
        {
        }

        public CKRecordZone(CKRecordZoneID zoneId) => ZoneId = zoneId;

        public CKRecordZoneID ZoneId { get; }

        public CKRecordZoneID ZoneID => ZoneId;
    }

    public class CKRecordID : NSObject
    {
        public CKRecordID(string recordName) : this(recordName, null)
        {
        }

        public CKRecordID(string recordName, CKRecordZoneID zoneId)
        {
            RecordName = recordName;
            ZoneID = zoneId;
        }

        public string RecordName { get; }

        public CKRecordZoneID ZoneID { get; }

        /// <summary>
        /// Two IDs with one record name are equal whatever their zones, and PathOf ignores the zone
        /// too, so same-named records in two zones share one file here; CloudKit keeps them apart
        /// by zone.
        /// </summary>
        public override bool Equals(object obj) => obj is CKRecordID other && other.RecordName == RecordName;

        public override int GetHashCode() => RecordName.GetHashCode();

        public override string ToString() => RecordName;
    }

    public class CKRecord : NSObject
    {
        internal readonly Dictionary<string, NSObject> Values = new Dictionary<string, NSObject>();

        public CKRecord(NSString recordType) : this((string)recordType, new CKRecordID(Guid.NewGuid().ToString()))
        {
        }

        public CKRecord(string recordType, CKRecordID recordId)
        {
            RecordType = recordType;
            Id = recordId;
        }

        public CKRecord(NSString recordType, CKRecordID recordId) : this((string)recordType, recordId)
        {
        }

        public CKRecord(CKRecordID recordId, NSString recordType) : this((string)recordType, recordId)
        {
        }

        public CKRecord(string recordType, CKRecordZoneID zoneId) : this(recordType, new CKRecordID(Guid.NewGuid().ToString(), zoneId))
        {
        }

        public CKRecord(NSString recordType, CKRecordZoneID zoneId) : this((string)recordType, zoneId)
        {
        }

        public string RecordType { get; }

        public CKRecordID Id { get; }

        public CKRecordID ID => Id;

        public CKRecordID RecordID => Id;

        /// <summary>
        /// A record made here has a creation date at once, whereas on iOS a record has none until
        /// the server first saves it.
        /// </summary>
        public DateTime CreationDate { get; internal set; } = DateTime.UtcNow;

        public DateTime ModificationDate { get; internal set; } = DateTime.UtcNow;

        // Whether the record came from the server (fetched, or saved there) rather than made here.
        internal bool Fetched { get; set; }

        public NSObject this[string key]
        {
            get => Values.TryGetValue(key, out var value) ? value : null;
            set => Values[key] = value;
        }

        public NSObject ValueForKey(NSString key) => this[key];

        public NSObject ObjectForKey(string key) => this[key];

        public void SetObject(NSObject value, string key) => this[key] = value;

        public void SetObjectForKey(NSObject value, NSString key) => this[key] = value;

        public void SetObjectforKey(NSObject value, NSString key) => this[key] = value;

        public void Add(NSString key, NSObject value) => this[key] = value;
    }

    public class CKAsset : NSObject
    {
        public CKAsset(NSUrl fileUrl) => FileUrl = fileUrl;

        public NSUrl FileUrl { get; }

        /// <summary>
        /// Copies the file into the container's assets; where the copy is.
        /// </summary>
        internal string Keep(string assetsFolder)
        {
            if (FileUrl?.Path == null || !File.Exists(FileUrl.Path) || FileUrl.Path.StartsWith(assetsFolder))
                return FileUrl?.Path;
            Directory.CreateDirectory(assetsFolder);
            var copy = Path.Combine(assetsFolder, Guid.NewGuid().ToString("N") + Path.GetExtension(FileUrl.Path));
            File.Copy(FileUrl.Path, copy);
            return copy;
        }
    }

    public class CKQuerySortDescriptor : NSSortDescriptor
    {
        public CKQuerySortDescriptor(string key, bool ascending) : base(key, ascending)
        {
        }
    }

    public class CKQuery : NSObject
    {
        public CKQuery(string recordType, NSPredicate predicate)
        {
            RecordType = recordType;
            Predicate = predicate;
        }

        // A query that names no record type finds no record.
        public CKQuery(NSPredicate predicate, CKQuerySortDescriptor[] sortDescriptors) : this(null, predicate)
        {
            SortDescriptors = sortDescriptors;
        }

        public string RecordType { get; set; }

        public NSPredicate Predicate { get; }

        public NSSortDescriptor[] SortDescriptors { get; set; }

        public NSSortDescriptor[] Sorts
        {
            get => SortDescriptors;
            set => SortDescriptors = value;
        }

        public CKRecordZoneID ZoneID { get; set; }
    }

    public class CKQueryCursor : NSObject
    {
        public nint Handle { get; }
    }

    public class CKOperationConfiguration : NSObject
    {
        public NSQualityOfService QualityOfService { get; set; }

        public CKContainer Container { get; set; }
    }

    public abstract class CKOperation : NSOperation
    {
        public CKOperationConfiguration Configuration { get; set; } = new CKOperationConfiguration();

        public bool LongLived { get; set; }
    }

    public abstract class CKDatabaseOperation : CKOperation
    {
        /// <summary>
        /// The database the operation works on; an operation that a queue runs without one works on the private
        /// database of its configuration's container, else of the default container.
        /// </summary>
        public CKDatabase Database { get; set; }

        internal CKDatabase Target => Database ?? (Configuration?.Container ?? CKContainer.DefaultContainer).PrivateCloudDatabase;
    }

    public class CKQueryOperation : CKDatabaseOperation
    {
        public CKQueryOperation(CKQuery query) => Query = query;

        // The host answers a query with all its records at once, so a cursor leads to no more records.
        public CKQueryOperation(CKQueryCursor cursor) => Query = null;

        public CKQuery Query { get; set; }

        /// <summary>
        /// DesiredKeys, ResultsLimit, ZoneId and the query's ZoneID are not read here. Every
        /// matching record of the type, from any zone, comes with all its values, while CloudKit
        /// narrows the results by each of these.
        /// </summary>
        public string[] DesiredKeys { get; set; }

        public nuint ResultsLimit { get; set; }

        public CKRecordZoneID ZoneId { get; set; }

        public Action<CKRecord> RecordFetched { get; set; }
        public Action<CKRecord> RecordFetchedHandler { get; set; }
        public Action<CKRecord> RecordFetchedBlock { get; set; }
        public Action<CKRecord> RecordFetchedDelegate { get; set; }

        public Action<CKQueryCursor, NSError> Completed { get; set; }
        public Action<CKQueryCursor, NSError> QueryCompletionHandler { get; set; }
        public Action<CKQueryCursor, NSError> QueryCompletionBlock { get; set; }
        public Action<CKQueryCursor, NSError> QueryCompletionDelegate { get; set; }

        public override void Main()
        {
            var records = Query?.RecordType == null ? new List<CKRecord>() : Target.ReadAll(Query.RecordType)
                .Where(record => Query.Predicate == null || Query.Predicate.EvaluateWithObject(key => record[key]))
                .ToList();
            records = Sorted(records, Query?.SortDescriptors ?? new NSSortDescriptor[0]);
            foreach (var record in records)
            {
                RecordFetched?.Invoke(record);
                RecordFetchedHandler?.Invoke(record);
                RecordFetchedBlock?.Invoke(record);
                RecordFetchedDelegate?.Invoke(record);
            }
            Completed?.Invoke(null, null);
            QueryCompletionHandler?.Invoke(null, null);
            QueryCompletionBlock?.Invoke(null, null);
            QueryCompletionDelegate?.Invoke(null, null);
        }

        // The records in the order of the sort descriptors, the first one first.
        static List<CKRecord> Sorted(List<CKRecord> records, NSSortDescriptor[] sortDescriptors)
        {
            IOrderedEnumerable<CKRecord> sorted = null;
            foreach (var descriptor in sortDescriptors)
            {
                Func<CKRecord, object> key = record => SortValue(record[descriptor.Key]);
                sorted = sorted == null
                    ? (descriptor.Ascending ? records.OrderBy(key) : records.OrderByDescending(key))
                    : (descriptor.Ascending ? sorted.ThenBy(key) : sorted.ThenByDescending(key));
            }
            return sorted?.ToList() ?? records;
        }

        static object SortValue(NSObject value)
        {
            if (value is NSNumber number)
                return number.DoubleValue;
            if (value is NSDate date)
                return (DateTime)date;
            return value?.ToString();
        }
    }

    public class CKModifyRecordsOperation : CKDatabaseOperation
    {
        public CKModifyRecordsOperation()
        {
        }

        public CKModifyRecordsOperation(CKRecord[] recordsToSave)
        {
            RecordsToSave = recordsToSave;
        }

        public CKModifyRecordsOperation(CKRecord[] recordsToSave, CKRecordID[] recordIdsToDelete)
        {
            RecordsToSave = recordsToSave;
            RecordIdsToDelete = recordIdsToDelete;
        }

        public CKRecord[] RecordsToSave { get; set; }
        public CKRecordID[] RecordIdsToDelete { get; set; }
        public CKRecordSavePolicy SavePolicy { get; set; }
        /// <summary>
        /// Atomic, AtomicForSave and AtomicRecordsToSave are not read here, so a refused record
        /// leaves the others saved. In a zone that supports atomic changes, CloudKit fails them
        /// all.
        /// </summary>
        public bool Atomic { get; set; }
        public bool AtomicForSave { get; set; }
        public bool AtomicRecordsToSave { get; set; }

        public Action<CKRecord, NSError> SavedRecordsDelegate { get; set; }

        public Action<CKRecord[], CKRecordID[], NSError> Completed { get; set; }
        public Action<CKRecord[], CKRecordID[], NSError> ModifyRecordsCompletionHandler { get; set; }
        public Action<CKRecord[], CKRecordID[], NSError> ModifyRecordsCompletionBlock { get; set; }

        public override void Main()
        {
            var saved = new List<CKRecord>();
            NSError refused = null;
            foreach (var record in RecordsToSave ?? new CKRecord[0])
            {
                var error = Target.Write(record, SavePolicy);
                if (error == null)
                    saved.Add(record);
                refused ??= error;
                SavedRecordsDelegate?.Invoke(record, error);
            }
            var deleted = (RecordIdsToDelete ?? new CKRecordID[0]).Where(Target.Delete).ToArray();
            Completed?.Invoke(saved.ToArray(), deleted, refused);
            ModifyRecordsCompletionHandler?.Invoke(saved.ToArray(), deleted, refused);
            ModifyRecordsCompletionBlock?.Invoke(saved.ToArray(), deleted, refused);
        }
    }

    public class CKFetchRecordsOperation : CKDatabaseOperation
    {
        public CKFetchRecordsOperation(CKRecordID[] recordIds) => RecordIds = recordIds;

        public CKRecordID[] RecordIds { get; }

        public Action<Dictionary<CKRecordID, CKRecord>, NSError> FetchRecordsCompletionBlock { get; set; }

        public override void Main()
        {
            // An ID with no record is left out here with no error, whereas CloudKit reports it
            // with the unknown-item error and ends the operation with a partial-failure error.
            var records = RecordIds.Select(id => Target.Read(id)).Where(record => record != null).ToDictionary(record => record.RecordID);
            FetchRecordsCompletionBlock?.Invoke(records, null);
        }
    }

    [Flags]
    public enum CKQuerySubscriptionOptions : ulong
    {
        FiresOnRecordCreation = 1,
        FiresOnRecordUpdate = 2,
        FiresOnRecordDeletion = 4
    }

    public class CKSubscription : NSObject
    {
        public string SubscriptionID { get; internal set; } = Guid.NewGuid().ToString();
        public CKNotificationInfo NotificationInfo { get; set; }
    }

    public class CKQuerySubscription : CKSubscription
    {
        public CKQuerySubscription(string recordType, NSPredicate predicate, CKQuerySubscriptionOptions querySubscriptionOptions)
        {
            RecordType = recordType;
            Predicate = predicate;
            Options = querySubscriptionOptions;
        }

        public string RecordType { get; }
        public NSPredicate Predicate { get; }
        public CKQuerySubscriptionOptions Options { get; }
    }

    public class CKNotificationInfo : NSObject
    {
        public bool ShouldSendContentAvailable { get; set; }
    }

    public class CKNotification : NSObject
    {
        /// <summary>
        /// The dictionary is not read here, so every notification comes back empty, while iOS fills
        /// in its type and subscription ID.
        /// </summary>
        public static CKNotification FromRemoteNotificationDictionary(NSDictionary notificationDictionary) => new CKNotification();
    }
}
