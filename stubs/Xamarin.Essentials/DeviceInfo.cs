// Stand-in for Xamarin.Essentials (not served here): the device the app runs on, an iPhone.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Model => "iPhone";

        public static DevicePlatform Platform => DevicePlatform.iOS;
    }
}
