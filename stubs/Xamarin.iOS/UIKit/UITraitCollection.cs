// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the traits of the screen: its style is the light one.
using Foundation;

namespace UIKit
{
    public class UITraitCollection : NSObject
    {
        public UIUserInterfaceStyle UserInterfaceStyle => UIUserInterfaceStyle.Light;
    }

    public enum UIUserInterfaceStyle
    {
        Light = 1,
        Dark
    }
}
