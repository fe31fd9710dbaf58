// Stand-in for Plugin.Media (not served here): how the camera keeps a video.
using System;

namespace Plugin.Media.Abstractions
{
    public class StoreVideoOptions : StoreCameraMediaOptions
    {
        public int MaxWidthHeight { get; set; }

        public VideoQuality Quality { get; set; }

        public TimeSpan DesiredLength { get; set; }
    }
}
