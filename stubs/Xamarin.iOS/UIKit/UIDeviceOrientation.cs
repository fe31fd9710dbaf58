// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): how the device is held.
namespace UIKit
{
    public enum UIDeviceOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3,
        LandscapeRight
    }
}
