using CloudKit;

namespace Jalvelix.IoC
{
    /// <summary>
    /// The iCloud container the app's records are in.
    /// </summary>
    public static class CloudKitConfig
    {
        public static CKContainer _Container => CKContainer.DefaultContainer;
    }
}
