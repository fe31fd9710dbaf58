// Stand-in for Xamarin.iOS' Photos (the iOS host, not served here): the assets fetched.
using Foundation;

namespace Photos
{
    public class PHFetchResult : NSObject
    {
        internal PHFetchResult(NSObject first) => firstObject = first;

        public NSObject firstObject { get; }
    }
}
