// Stand-in for Xamarin.iOS' AVFoundation (the iOS host, not served here): the media file at a URL.
using Foundation;

namespace AVFoundation
{
    public class AVUrlAsset : AVAsset
    {
        public AVUrlAsset(NSUrl url) => Url = url;

        public NSUrl Url { get; }
    }
}
