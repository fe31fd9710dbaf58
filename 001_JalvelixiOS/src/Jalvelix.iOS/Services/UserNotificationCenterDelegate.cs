/*
 * Notification center delegate that shows alert, badge and sound even while the app is in the
 * foreground, and answers taps on a notification without acting on them.
 */
using System;
using UserNotifications;

namespace RenlaVex.iOS.Services
{
    public class UserNotificationCenterDelegate : UNUserNotificationCenterDelegate
    {
        public override void WillPresentNotification(UNUserNotificationCenter center, UNNotification notification, Action<UNNotificationPresentationOptions> completionHandler)
        {
            // Without this, iOS does not show notifications that arrive while the app is in the
            // foreground.
            completionHandler(UNNotificationPresentationOptions.Alert
                | UNNotificationPresentationOptions.Badge
                | UNNotificationPresentationOptions.Sound);
        }

        public override void DidReceiveNotificationResponse(UNUserNotificationCenter center, UNNotificationResponse response, Action completionHandler)
        {
            // The handler must be called so iOS knows the response was processed.
            completionHandler();
        }
    }
}
