// Stand-in for Xamarin.iOS' Photos (the iOS host, not served here): an asset of the photo library, which here is
// the file that a person picked; it was created when the file was.
using System.IO;
using System.Linq;
using Foundation;

namespace Photos
{
    public class PHAsset : NSObject
    {
        public NSDate CreationDate { get; private set; }

        public static PHFetchResult FetchAssetsUsingLocalIdentifiers(string[] identifiers, PHFetchOptions options)
        {
            var path = identifiers.FirstOrDefault(File.Exists);
            return new PHFetchResult(path == null ? null : new PHAsset { CreationDate = new NSDate(File.GetCreationTime(path)) });
        }
    }
}
