// Stand-in for Xamarin.Essentials (not served here): a place that geocoding found.
namespace Xamarin.Essentials
{
    public class Placemark
    {
        public Location Location { get; set; }
    }
}
