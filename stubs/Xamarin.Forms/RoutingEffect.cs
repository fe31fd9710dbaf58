// Stand-in for Xamarin.Forms (not served here): an effect that the platform resolves by its name; the plain host
// has no platform effects, so it does nothing.
namespace Xamarin.Forms
{
    public class RoutingEffect
    {
        protected RoutingEffect(string effectId)
        {
        }
    }
}
