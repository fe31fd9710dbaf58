namespace Jalvelix.Globals
{
    /// <summary>
    /// The app's settings as the iCloud sync reads them.
    /// </summary>
    public class JalvelixSettings
    {
        public static JalvelixSettings CurrentJalvelixSettings { get; } = new JalvelixSettings();

        /// <summary>
        /// The language of the records' texts (the app's one language: 0).
        /// </summary>
        public int LanguageId { get; set; }
    }
}
