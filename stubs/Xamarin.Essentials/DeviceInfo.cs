// Stand-in for Xamarin.Essentials (not served here): the device the app runs on, an iPhone.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Model => "iPhone";

        public static DevicePlatform Platform => DevicePlatform.iOS;

        // A current iOS.
        public static Version Version => new Version(17, 0);
    }
}
