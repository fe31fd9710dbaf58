// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): offers a file to the device's other apps.
// The host has none to offer it to.
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UIDocumentInteractionController : NSObject
    {
        public static UIDocumentInteractionController FromUrl(NSUrl url) => new UIDocumentInteractionController();

        public bool PresentOpenInMenu(CGRect rect, UIView inView, bool animated) => true;
    }
}
