namespace Jalvelix.Utilities
{
    /// <summary>
    /// The file names of the images of the tiles that the photos' collection begins with.
    /// </summary>
    public static class ImageNames
    {
        public const string AddImage_NormalMode = "add_image.png";
        public const string EditImage_NormalMode = "edit_image.png";
    }
}
