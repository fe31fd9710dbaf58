using Jalvelix.Enums;

namespace Jalvelix.Models
{
    /// <summary>
    /// A photo or a video: the media file types that a vehicle's media are.
    /// </summary>
    public enum eMediaType
    {
        Photo = MediaFileType.Image,
        Video = MediaFileType.Video
    }
}
