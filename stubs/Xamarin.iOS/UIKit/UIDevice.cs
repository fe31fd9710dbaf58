// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the device, an iPhone held upright with a
// current iOS.
using Foundation;

namespace UIKit
{
    public class UIDevice : NSObject
    {
        public static UIDevice CurrentDevice { get; } = new UIDevice();

        public UIDeviceOrientation Orientation => UIDeviceOrientation.Portrait;

        public bool CheckSystemVersion(int major, int minor) => true;

        public UIUserInterfaceIdiom UserInterfaceIdiom => UIUserInterfaceIdiom.Phone;
    }

    public enum UIUserInterfaceIdiom
    {
        Phone = 0,
        Pad = 1
    }
}
