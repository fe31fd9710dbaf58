/*
 * Schedules a local notification one second after Post is called. Its Traditional Chinese title
 * names the vehicle, and its body warns that changing the vehicle name affects other apps' data
 * transfer, such as data export.
 */
using FormsToolkit;
using Foundation;
using UIKit;
using UserNotifications;
using Jalvelix.Constants;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Xamarin.Forms;

namespace Jalvelix.iOS
{
    public class NSNotificationManager : INSNotificationManager
    {
        public void Post(string vehicleName)
        {
            // Create a new notification content object
            UNMutableNotificationContent content = new UNMutableNotificationContent()
            {
                Title = string.Format("注意車輛 {0}", vehicleName),
                Body = "變更車輛名稱會影響其他APP的傳輸數據功能，如資料登錄網站的資料匯出功能.",
                Badge = 2

            };
            // Fires once, one second after scheduling; a non-repeating trigger needs an interval
            // above zero.
            UNTimeIntervalNotificationTrigger trigger = UNTimeIntervalNotificationTrigger.CreateTrigger(1, false);
            // A request with the fixed identifier VehicleName replaces a still-pending one, so
            // posts within the same second give one notification.
            UNNotificationRequest request = UNNotificationRequest.FromIdentifier("VehicleName", content, trigger);

            // Use the notification center and add the request object as a notification
            var center = UNUserNotificationCenter.Current;
            center.AddNotificationRequest(request, (err) =>
            {
            });
        }
    }
}
