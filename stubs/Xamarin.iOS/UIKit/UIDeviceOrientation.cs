// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): how the device is held.
namespace UIKit
{
    public enum UIDeviceOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight
    }
}
