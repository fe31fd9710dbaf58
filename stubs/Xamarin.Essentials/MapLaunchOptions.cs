// Stand-in for Xamarin.Essentials (not served here): how the maps app is opened.
namespace Xamarin.Essentials
{
    public class MapLaunchOptions
    {
        public string Name { get; set; }
    }
}
