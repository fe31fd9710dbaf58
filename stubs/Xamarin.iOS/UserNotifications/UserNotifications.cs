// Stand-in for Xamarin.iOS' UserNotifications (the iOS host, not served here). A person answers the
// permission request; with no answer queued, permission is not granted.
using System;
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

        public void RequestAuthorization(UNAuthorizationOptions options, Action<bool, NSError> completionHandler)
            => completionHandler(false, null);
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
