// Stand-in for Xamarin.Essentials (not served here): the plain host has no maps app; opening one at a
// point completes at once.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Map
    {
        public static Task OpenAsync(double latitude, double longitude, MapLaunchOptions options)
        {
            return Task.CompletedTask;
        }
    }
}
