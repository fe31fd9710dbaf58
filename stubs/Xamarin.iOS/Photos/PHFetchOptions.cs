// Stand-in for Xamarin.iOS' Photos (the iOS host, not served here): how assets are fetched.
using Foundation;

namespace Photos
{
    public class PHFetchOptions : NSObject
    {
    }
}
