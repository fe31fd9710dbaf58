namespace Jalvelix.Enums
{
    /// <summary>
    /// What a picked media file is.
    /// </summary>
    public enum MediaFileInfo
    {
        Photo,
        Video
    }
}
