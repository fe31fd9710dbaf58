// Stand-in for Xamarin.iOS' CloudKit (Apple's iCloud server, not reachable here): a small working replacement
// that keeps each database's subscriptions on this machine and answers from them.
using System;
using System.Collections.Concurrent;
using System.Linq;
using Foundation;

namespace CloudKit
{
    public class CKContainer : NSObject
    {
        static readonly ConcurrentDictionary<string, CKContainer> _Containers = new ConcurrentDictionary<string, CKContainer>();

        public CKDatabase PrivateCloudDatabase { get; } = new CKDatabase();

        public static CKContainer FromIdentifier(string containerIdentifier) => _Containers.GetOrAdd(containerIdentifier, _ => new CKContainer());
    }

    public class CKDatabase : NSObject
    {
        readonly ConcurrentDictionary<string, CKSubscription> _Subscriptions = new ConcurrentDictionary<string, CKSubscription>();

        public void SaveSubscription(CKSubscription subscription, Action<CKSubscription, NSError> completionHandler)
        {
            _Subscriptions[subscription.SubscriptionID] = subscription;
            completionHandler(subscription, null);
        }

        public void FetchAllSubscriptions(Action<CKSubscription[], NSError> completionHandler)
            => completionHandler(_Subscriptions.Values.ToArray(), null);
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
        public string SubscriptionID { get; } = Guid.NewGuid().ToString();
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
        public static CKNotification FromRemoteNotificationDictionary(NSDictionary notificationDictionary) => new CKNotification();
    }
}
