namespace Jalvelix.Helpers
{
    /// <summary>
    /// The colours that the view models give the lists.
    /// </summary>
    public static class StyleHelpers
    {
        public const string SelectedColor = "#C8C7CC";
    }
}
