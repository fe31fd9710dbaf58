// Stand-in for Xamarin.Forms.Platform.iOS (not served here): starts Forms and holds the loaded application.
using System;
using Foundation;
using UIKit;

namespace Xamarin.Forms
{
    public static class Forms
    {
        internal static bool IsInitialized { get; private set; }

        public static void Init() => IsInitialized = true;
    }
}

namespace Xamarin.Forms.Platform.iOS
{
    public class FormsApplicationDelegate : UIApplicationDelegate
    {
        Application _Application;

        protected void LoadApplication(Application application)
        {
            if (!Forms.IsInitialized)
                throw new InvalidOperationException("Call Forms.Init() before LoadApplication()");
            _Application = application ?? throw new ArgumentNullException(nameof(application));
            Application.Current = application;
        }

        public override bool FinishedLaunching(UIApplication uiApplication, NSDictionary launchOptions)
        {
            if (_Application == null)
                throw new InvalidOperationException("You MUST invoke LoadApplication () before calling base.FinishedLaunching ()");
            uiApplication.Delegate = this;
            // The root is an empty controller on this host, while Xamarin.Forms builds the root
            // from the application's main page and shows the window.
            Window = new UIWindow { RootViewController = new UIViewController() };
            _Application.IsLaunched = true;
            _Application.MainPage?.SendAppearing();
            return true;
        }
    }
}
