// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the background of a cell, which draws nothing.
using Foundation;

namespace UIKit
{
    public class UIBackgroundConfiguration : NSObject
    {
        public UIColor BackgroundColor { get; set; }

        public static UIBackgroundConfiguration CreateClear() => new UIBackgroundConfiguration();
    }
}
