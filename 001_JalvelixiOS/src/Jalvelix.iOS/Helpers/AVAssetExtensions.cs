using System;
using System.IO;
using AVFoundation;
using Foundation;

namespace Jalvelix.iOS
{
    /// <summary>
    /// Writes a picked video again: compressed in the quality given, or copied where the app keeps it.
    /// </summary>
    public static class AVAssetExtensions
    {
        public static AVUrlAsset Compress(this AVUrlAsset asset, NSString presetName)
        {
            var output = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mp4");
            var session = new AVAssetExportSession(asset, presetName) { OutputUrl = new NSUrl(output, false) };
            session.ExportTaskAsync().Wait();
            return (AVUrlAsset)AVAsset.FromUrl(session.OutputUrl);
        }

        public static NSUrl CopyTo(this AVUrlAsset asset, string path)
        {
            File.Copy(asset.Url.Path, path, true);
            return new NSUrl(path, false);
        }
    }
}
