using CloudKit;

namespace Jalvelix.iOS
{
    public partial class AppDelegate
    {
        /// <summary>
        /// The public database of the app's iCloud container: the app's messages are there.
        /// </summary>
        public CKDatabase LyricsDatabase => publicDatabase ?? (publicDatabase = CKContainer.DefaultContainer.PublicCloudDatabase);
    }
}
