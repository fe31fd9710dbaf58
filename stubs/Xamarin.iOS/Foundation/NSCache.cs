// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): a cache of objects by key.
namespace Foundation
{
    public class NSCache : NSObject
    {
    }
}
