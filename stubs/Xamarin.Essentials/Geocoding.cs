// Stand-in for Xamarin.Essentials (not served here): the plain host has no geocoding service, so an
// address gives no placemark.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geocoding
    {
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(string address)
        {
            return Task.FromResult(Enumerable.Empty<Placemark>());
        }
    }
}
