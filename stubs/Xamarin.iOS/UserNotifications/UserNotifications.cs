// Stand-in for Xamarin.iOS' UserNotifications (the iOS host, not served here). A person answers the
// permission request; with no answer queued, permission is not granted. The notification center keeps the
// requests it is given (the local notifications the app posts), which the tests read; it shows none.
using System;
using System.Collections.Generic;
using Foundation;

namespace UserNotifications
{
    [Flags]
    public enum UNAuthorizationOptions
    {
        Badge = 1,
        Sound = 2,
        Alert = 4,
        ProvidesAppNotificationSettings = 32
    }

    [Flags]
    public enum UNNotificationPresentationOptions
    {
        Badge = 1,
        Sound = 2,
        Alert = 4
    }

    public class UNUserNotificationCenter : NSObject
    {
        public static UNUserNotificationCenter Current { get; } = new UNUserNotificationCenter();

        public UNUserNotificationCenterDelegate Delegate { get; set; }

        // A person's answers to the permission requests, in order, which a test queues.
        internal readonly Queue<bool> Answers = new Queue<bool>();

        /// <summary>
        /// Options are ignored and the handler runs at once on the caller's thread; iOS calls it
        /// later on a background queue.
        /// </summary>
        public void RequestAuthorization(UNAuthorizationOptions options, Action<bool, NSError> completionHandler)
            => completionHandler(Answers.TryDequeue(out var granted) && granted, null);

        // The requests the app added, in order.
        internal readonly List<UNNotificationRequest> Requests = new List<UNNotificationRequest>();

        /// <summary>
        /// A repeated identifier is added again here; iOS replaces the pending request that has it.
        /// </summary>
        public void AddNotificationRequest(UNNotificationRequest request, Action<NSError> completionHandler)
        {
            lock (Requests)
                Requests.Add(request);
            completionHandler?.Invoke(null);
        }
    }

    public class UNNotificationContent : NSObject
    {
        public string Title { get; protected set; }
        public string Body { get; protected set; }
        public NSNumber Badge { get; protected set; }
    }

    public class UNMutableNotificationContent : UNNotificationContent
    {
        public new string Title { get => base.Title; set => base.Title = value; }
        public new string Body { get => base.Body; set => base.Body = value; }
        public new NSNumber Badge { get => base.Badge; set => base.Badge = value; }
    }

    public abstract class UNNotificationTrigger : NSObject
    {
        public bool Repeats { get; protected set; }
    }

    public class UNTimeIntervalNotificationTrigger : UNNotificationTrigger
    {
        public double TimeInterval { get; private set; }

        /// <summary>
        /// The interval is unchecked here; iOS throws for a non-positive interval, or for one under
        /// 60 seconds when repeating.
        /// </summary>
        public static UNTimeIntervalNotificationTrigger CreateTrigger(double timeInterval, bool repeats)
            => new UNTimeIntervalNotificationTrigger { TimeInterval = timeInterval, Repeats = repeats };
    }

    public class UNNotificationRequest : NSObject
    {
        public string Identifier { get; private set; }
        public UNNotificationContent Content { get; private set; }
        public UNNotificationTrigger Trigger { get; private set; }

        public static UNNotificationRequest FromIdentifier(string identifier, UNNotificationContent content, UNNotificationTrigger trigger)
            => new UNNotificationRequest { Identifier = identifier, Content = content, Trigger = trigger };
    }

    public abstract class UNUserNotificationCenterDelegate : NSObject
    {
        public virtual void WillPresentNotification(UNUserNotificationCenter center, UNNotification notification, Action<UNNotificationPresentationOptions> completionHandler) { }
        public virtual void DidReceiveNotificationResponse(UNUserNotificationCenter center, UNNotificationResponse response, Action completionHandler) { }
    }

    public class UNNotification : NSObject
    {
    }

    public class UNNotificationResponse : NSObject
    {
    }
}
