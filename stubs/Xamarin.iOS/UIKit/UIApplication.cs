// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here). UIApplication.Main does the host's part:
// it creates the class registered as the app delegate, calls FinishedLaunching and OnActivated, prints one
// line naming the page that the app shows first, and returns. OpenUrl opens nothing: it keeps the address it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Foundation;

namespace UIKit
{
    public delegate void UIOperationHandler(bool success);

    public enum UIApplicationState
    {
        Active,
        Background = 2
    }

    public enum UIBackgroundFetchResult
    {
        NoData = 1
    }

    public class UIApplication : NSObject
    {
        public static UIApplication SharedApplication { get; } = new UIApplication();

        public UIApplicationDelegate Delegate { get; set; }
        public UIApplicationState ApplicationState { get; internal set; } = UIApplicationState.Active;
        public UIWindow KeyWindow => Delegate?.Window;
        public nint ApplicationIconBadgeNumber { get; set; }

        // The addresses that the app asked the host to open, in order.
        internal readonly List<string> OpenedUrls = new List<string>();

        public void OpenUrl(NSUrl url)
        {
            OpenedUrls.Add(url.Path);
        }

        // The host registers the app at once and hands its delegate the device's token.
        public void RegisterForRemoteNotifications()
        {
            Delegate?.RegisteredForRemoteNotifications(this, NSData.FromArray(new byte[32]));
        }

        // The status bar is not drawn.
        public void SetStatusBarHidden(bool hidden, UIStatusBarAnimation animation)
        {
        }

        public static void Main(string[] args, string principalClassName, string delegateClassName)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetTypes())
                .First(t => t.GetCustomAttribute<RegisterAttribute>()?.Name == delegateClassName);
            var appDelegate = (UIApplicationDelegate)Activator.CreateInstance(type);
            SharedApplication.Delegate = appDelegate;
            appDelegate.FinishedLaunching(SharedApplication, null);
            appDelegate.OnActivated(SharedApplication);

            Xamarin.Forms.Element page = Xamarin.Forms.Application.Current?.MainPage;
            while (page is Xamarin.Forms.NavigationPage navigation)
                page = navigation.CurrentPage;
            Console.WriteLine(page?.GetType().Name);
        }
    }

    public abstract class UIApplicationDelegate : NSObject
    {
        public virtual UIWindow Window { get; set; }

        public virtual bool FinishedLaunching(UIApplication application, NSDictionary launchOptions) => true;
        public virtual void OnActivated(UIApplication application) { }
        public virtual void WillEnterForeground(UIApplication application) { }
        public virtual void RegisteredForRemoteNotifications(UIApplication application, NSData deviceToken) { }
        public virtual void FailedToRegisterForRemoteNotifications(UIApplication application, NSError error) { }
        public virtual void ReceivedRemoteNotification(UIApplication application, NSDictionary userInfo) { }
        public virtual void DidReceiveRemoteNotification(UIApplication application, NSDictionary userInfo, Action<UIBackgroundFetchResult> completionHandler) { }
        public virtual void PerformActionForShortcutItem(UIApplication application, UIApplicationShortcutItem shortcutItem, UIOperationHandler completionHandler) { }
    }

    public class UIApplicationShortcutItem : NSObject
    {
        public string Type { get; }
    }

    public class UIApplicationShortcutIcon : NSObject
    {
    }

    public class UIWindow : NSObject
    {
        public UIViewController RootViewController { get; set; }
    }

    public class UIViewController : NSObject
    {
        UIView _View;

        public UIViewController()
        {
        }

        // A controller made from its storyboard (an extension's) by its native handle.
        public UIViewController(System.IntPtr handle)
        {
        }

        public UINavigationController NavigationController { get; internal set; }

        public UIModalPresentationStyle ModalPresentationStyle { get; set; }

        public UIView View => _View ?? (_View = new UIView());

        public UIViewController PresentedViewController { get; private set; }

        public UIViewController PresentingViewController { get; private set; }

        public UIPresentationController PresentationController { get; } = new UIPresentationController();

        public virtual void ViewDidLoad() { }
        public virtual void ViewWillAppear(bool animated) { }
        public virtual void ViewDidAppear(bool animated) { }
        public virtual void ViewDidLayoutSubviews() { }
        public virtual void WillMoveToParentViewController(UIViewController parent) { }

        // The host shows the controller over this one at once: it loads its view, and a controller that a person
        // answers (an alert, a picker) takes the answer that was queued.
        public void PresentViewController(UIViewController viewControllerToPresent, bool animated, System.Action completionHandler)
        {
            (viewControllerToPresent as UIAlertController)?.Answer();
            PresentedViewController = viewControllerToPresent;
            viewControllerToPresent.PresentingViewController = this;
            viewControllerToPresent.ViewDidLoad();
            viewControllerToPresent.ViewWillAppear(animated);
            completionHandler?.Invoke();
            viewControllerToPresent.WasPresented();
        }

        public void DismissViewController(bool animated, System.Action completionHandler)
        {
            var presenting = PresentingViewController ?? this;
            var presented = presenting.PresentedViewController;
            presenting.PresentedViewController = null;
            if (presented != null)
                presented.PresentingViewController = null;
            completionHandler?.Invoke();
        }

        public void DismissModalViewController(bool animated) => DismissViewController(animated, null);

        public void AddChildViewController(UIViewController childController) { }

        public void DidMoveToParentViewController(UIViewController parent) { }

        public void RemoveFromParentViewController() { }

        internal virtual void WasPresented() { }
    }

    public enum UIModalPresentationStyle
    {
        FormSheet = 2
    }

    public enum UIStatusBarAnimation
    {
        Slide = 2
    }

    public class UINavigationController : UIViewController
    {
        public UIViewController VisibleViewController { get; internal set; }
    }
}
