// Stand-in for Plugin.Media (not served here): a photo or video the camera took, kept as a file.
using System.IO;

namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
            AlbumPath = path;
        }

        public string Path { get; }

        public string AlbumPath { get; }

        public Stream GetStream() => File.OpenRead(Path);

        /// <summary>
        /// Does nothing here. In Plugin.Media, GetStream throws after Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
