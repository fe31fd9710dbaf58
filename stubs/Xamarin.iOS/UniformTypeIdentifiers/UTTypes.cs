// Stand-in for Xamarin.iOS' UniformTypeIdentifiers (the iOS host, not served here): the types of file the app
// names; a file is of a type by its extension.
using System.IO;
using System.Linq;

namespace UniformTypeIdentifiers
{
    public static class UTTypes
    {
        public static UTType Png { get; } = new UTType("public.png", ".png");
        public static UTType Jpeg { get; } = new UTType("public.jpeg", ".jpg", ".jpeg");
        public static UTType QuickTimeMovie { get; } = new UTType("com.apple.quicktime-movie", ".mov");
        public static UTType Mpeg { get; } = new UTType("public.mpeg", ".mpg", ".mpeg");
        public static UTType Mpeg4 { get; } = new UTType("public.mpeg-4", ".mp4");
        public static UTType Avi { get; } = new UTType("public.avi", ".avi");
        public static UTType AppleProtectedMpeg4Video { get; } = new UTType("com.apple.protected-mpeg-4-video", ".m4v");
        public static UTType Video { get; } = new UTType("public.video", ".mov", ".mpg", ".mpeg", ".mp4", ".avi", ".m4v");

        static readonly UTType[] All = { Png, Jpeg, QuickTimeMovie, Mpeg, Mpeg4, Avi, AppleProtectedMpeg4Video, Video };

        internal static bool Conforms(string path, string identifier)
            => All.Any(t => t.Identifier == identifier && t.Extensions.Contains(Path.GetExtension(path)?.ToLowerInvariant()));
    }
}
