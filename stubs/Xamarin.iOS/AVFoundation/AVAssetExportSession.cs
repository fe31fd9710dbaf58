// Stand-in for Xamarin.iOS' AVFoundation (the iOS host, not served here): writes a media file again, in another
// quality. The host does not recode: the file is written as it is.
using System.IO;
using System.Threading.Tasks;
using Foundation;

namespace AVFoundation
{
    public class AVAssetExportSession : NSObject
    {
        readonly AVUrlAsset _Asset;

        public AVAssetExportSession(AVAsset asset, NSString presetName) => _Asset = (AVUrlAsset)asset;

        public static NSString PresetHighestQuality { get; } = new NSString("AVAssetExportPresetHighestQuality");

        public NSUrl OutputUrl { get; set; }

        public Task ExportTaskAsync()
        {
            File.Copy(_Asset.Url.Path, OutputUrl.Path, true);
            return Task.CompletedTask;
        }
    }
}
