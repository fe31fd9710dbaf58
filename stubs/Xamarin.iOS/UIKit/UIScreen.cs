// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the device's screen.
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UIScreen : NSObject
    {
        public static UIScreen MainScreen { get; } = new UIScreen();

        public CGRect Bounds { get; }

        public UITraitCollection TraitCollection { get; } = new UITraitCollection();
    }
}
