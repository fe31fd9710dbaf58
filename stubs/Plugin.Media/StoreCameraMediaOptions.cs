// Stand-in for Plugin.Media (not served here): how the camera keeps a photo.
namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public string Name { get; set; }

        public string Directory { get; set; }

        public bool SaveMetaData { get; set; }

        public int CompressionQuality { get; set; }
    }
}
