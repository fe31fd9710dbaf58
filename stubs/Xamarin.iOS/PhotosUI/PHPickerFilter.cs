// Stand-in for Xamarin.iOS' PhotosUI (the iOS host, not served here): the kinds of media the photo picker shows.
using Foundation;

namespace PhotosUI
{
    public class PHPickerFilter : NSObject
    {
        public static PHPickerFilter ImagesFilter { get; } = new PHPickerFilter();

        public static PHPickerFilter VideosFilter { get; } = new PHPickerFilter();
    }
}
