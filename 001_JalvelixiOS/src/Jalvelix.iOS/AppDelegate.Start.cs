/*
 * Starts the iOS app. Xamarin.Forms and the toolkit are initialised first, then the notification
 * delegate is set and push permission is requested. Each iCloud class is registered in
 * ServiceContainer under its interface before LoadApplication builds the shared App, so the
 * registrations exist from the App's first use. HandleShortcut turns a home-screen shortcut into a
 * page to navigate to.
 */
using System;
using FormsToolkit.iOS;
using Foundation;
using RenlaVex.iOS.Services;
using UIKit;
using UserNotifications;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.iOS.CloudKit;
using Jalvelix.Services;

namespace Jalvelix.iOS
{
    public partial class AppDelegate
    {
        // This method is invoked when the application has loaded and is ready to run. It starts Forms,
        // hands on the platform's parts and loads the app.
        public override bool FinishedLaunching(UIApplication app, NSDictionary options)
        {
            // Forms.Init has to run before any Forms type is created, and new App() below creates
            // one.
            global::Xamarin.Forms.Forms.Init();
            Toolkit.Init();

            UNUserNotificationCenter.Current.Delegate = new UserNotificationCenterDelegate();
            // The request's task is not awaited, so launching goes on while the permission prompt
            // is pending.
            RequestPushPermissionAsync();

            // The iCloud classes that the sync reaches through ServiceContainer
            ServiceContainer.Register<IShopCloudKit>(() => new ShopCloudKit());
            ServiceContainer.Register<IAppMessageCloudKit>(() => new AppMessageCloudKit());
            ServiceContainer.Register<IVehicleCloudKit>(() => new VehicleCloudKit());
            ServiceContainer.Register<IMileageCloudKit>(() => new MileageCloudKit());
            ServiceContainer.Register<IScheduledServiceCloudKit>(() => new ScheduledServiceCloudKit());
            ServiceContainer.Register<IMaintenanceCloudKit>(() => new MaintenanceCloudKit());
            ServiceContainer.Register<IEmergencyContactCloudKit>(() => new EmergencyContactCloudKit());
            ServiceContainer.Register<IInsuranceCompanyCloudKit>(() => new InsuranceCompanyCloudKit());
            ServiceContainer.Register<IVehicleInsuranceCloudKit>(() => new VehicleInsuranceCloudKit());
            ServiceContainer.Register<ISupportingDocumentCloudKit>(() => new SupportingDocumentCloudKit());
            ServiceContainer.Register<IExpenseCloudKit>(() => new ExpenseCloudKit());
            ServiceContainer.Register<IMediaCloudKit>(() => new MediaCloudKit());
            ServiceContainer.Register<ICloudKitMaintenance>(() => new CloudKitMaintenance());

            LoadApplication(new App());

            return base.FinishedLaunching(app, options);
        }

        void HandleShortcut(UIApplicationShortcutItem shortcutItem)
        {
            // The shortcut's Type has to match an AppPage member name exactly, case included, and
            // a string that matches none is ignored. A numeric string such as "2" still parses to
            // that value even if AppPage defines no member for it.
            if (Enum.TryParse(shortcutItem.Type, out AppPage page))
                ContinueNavigation(page);
        }
    }
}
