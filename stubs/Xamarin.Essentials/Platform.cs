// Stand-in for Xamarin.Essentials (not served here), its iOS part: the controller in front of the app.
using UIKit;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static UIViewController GetCurrentUIViewController()
        {
            var controller = UIApplication.SharedApplication.KeyWindow?.RootViewController;
            while (controller?.PresentedViewController != null)
                controller = controller.PresentedViewController;
            return controller;
        }
    }
}
