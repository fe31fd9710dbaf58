// Stand-in for Xamarin.Essentials (not served here): the platforms a device runs.
namespace Xamarin.Essentials
{
    /// <summary>
    /// Has no == operator here, unlike Xamarin.Essentials.
    /// </summary>
    public readonly struct DevicePlatform
    {
        readonly string _Name;

        DevicePlatform(string name) => _Name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public override string ToString() => _Name;
    }
}
