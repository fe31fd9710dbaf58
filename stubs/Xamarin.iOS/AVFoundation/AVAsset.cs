// Stand-in for Xamarin.iOS' AVFoundation (the iOS host, not served here): a media file. The host reads no media,
// so it knows no length.
using CoreMedia;
using Foundation;

namespace AVFoundation
{
    public class AVAsset : NSObject
    {
        public static AVAsset FromUrl(NSUrl url) => new AVUrlAsset(url);

        public CMTime Duration { get; }
    }
}
