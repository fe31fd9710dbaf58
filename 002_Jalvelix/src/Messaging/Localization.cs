namespace Jalvelix.Messaging
{
    /// <summary>
    /// The texts of the messages' buttons and prompts.
    /// </summary>
    public static class Localization
    {
        public static class Resources
        {
            public static string Ok => Jalvelix.Resources.AppResources.Ok;

            public static string Yes => "Yes";

            public static string NoThanks => "No, thanks";

            public static string MaintenanceOwingLabel => "Maintenance owing";
        }
    }
}
