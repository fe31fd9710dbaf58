namespace Jalvelix.Resources.Images
{
    /// <summary>
    /// The file names of the images that the expense page shows.
    /// </summary>
    public static class ImageLibrary
    {
        public const string ANALYZE = "analyze.png";
        public const string GREY_EDIT = "grey_edit.png";
    }
}
