// Stand-in for Xamarin.iOS' PhotosUI (the iOS host, not served here): a photo a person picked.
using Foundation;

namespace PhotosUI
{
    public class PHPickerResult : NSObject
    {
        public NSItemProvider ItemProvider { get; internal set; }

        public string AssetIdentifier { get; internal set; }
    }
}
