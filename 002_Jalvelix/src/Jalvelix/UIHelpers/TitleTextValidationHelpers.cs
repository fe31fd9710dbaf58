namespace Jalvelix.UIHelpers
{
    /// <summary>
    /// The titles of the messages that a form shows.
    /// </summary>
    public static class TitleTextValidationHelpers
    {
        public static string ServiceTitle => Resources.AppResources.Maintenance;
    }
}
