// Stand-in for Plugin.Media (not served here): the quality the camera records a video in.
namespace Plugin.Media.Abstractions
{
    public enum VideoQuality
    {
        Medium = 1
    }
}
