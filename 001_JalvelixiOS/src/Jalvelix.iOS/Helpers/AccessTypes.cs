namespace Jalvelix.Statics
{
    /// <summary>
    /// The folders of the app's data folder: those the pickers keep the picked media in, and the reminders'.
    /// </summary>
    public static class AccessTypes
    {
        /// <summary>
        /// These are folder names, not paths. Callers add the slashes, e.g. "public" + "/".
        /// </summary>
        public const string public_ = "public";

        public const string private_ = "private";

        /// <summary>
        /// This one is used under private_, so the reminders file sits in private/reminders.
        /// </summary>
        public const string reminders_ = "reminders";
    }
}
