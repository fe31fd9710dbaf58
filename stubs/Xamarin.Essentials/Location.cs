// Stand-in for Xamarin.Essentials (not served here): a point on the map.
namespace Xamarin.Essentials
{
    public class Location
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
