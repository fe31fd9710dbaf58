using Foundation;

namespace Jalvelix.Attributes.iOS
{
    /// <summary>
    /// Keeps the app's own files and folders out of the device's iCloud backup.
    /// </summary>
    public static class NoBackupExtensions
    {
        public static void MarkFileNoBackup(this string path)
        {
            new NSUrl(path, false).SetResource(NSUrl.IsExcludedFromBackupKey, NSNumber.FromBoolean(true));
        }

        public static void MarkDirectoryNoBackup(this string path)
        {
            new NSUrl(path, true).SetResource(NSUrl.IsExcludedFromBackupKey, NSNumber.FromBoolean(true));
        }
    }
}
