using System;
using FormsToolkit.iOS;
using Foundation;
using RenlaVex.iOS.Services;
using UIKit;
using UserNotifications;
using Jalvelix.Enums;

namespace Jalvelix.iOS
{
    public partial class AppDelegate
    {
        // This method is invoked when the application has loaded and is ready to run. It starts Forms,
        // hands on the platform's parts and loads the app.
        public override bool FinishedLaunching(UIApplication app, NSDictionary options)
        {
            global::Xamarin.Forms.Forms.Init();
            Toolkit.Init();

            UNUserNotificationCenter.Current.Delegate = new UserNotificationCenterDelegate();

            LoadApplication(new App());

            return base.FinishedLaunching(app, options);
        }

        void HandleShortcut(UIApplicationShortcutItem shortcutItem)
        {
            if (Enum.TryParse(shortcutItem.Type, out AppPage page))
                ContinueNavigation(page);
        }
    }
}
