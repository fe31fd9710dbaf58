namespace Jalvelix.Resources.Images
{
    /// <summary>
    /// The file names of the images that the expense page shows.
    /// </summary>
    public static class ImageLibrary
    {
        /// <summary>
        /// Values must match the image files' names exactly.
        /// </summary>
        public const string ANALYZE = "analyze.png";
        public const string GREY_EDIT = "grey_edit.png";
        public const string SWITCH_BUTTON = "switch_button.png";
        public const string CENTRAL_ADDING = "central_adding.png";
    }
}
