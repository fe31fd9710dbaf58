// Stand-in for Xamarin.iOS' PhotosUI (the iOS host, not served here): what the photo picker offers.
using Foundation;

namespace PhotosUI
{
    public class PHPickerConfiguration : NSObject
    {
        public PHPickerFilter Filter { get; set; }

        public nint SelectionLimit { get; set; }
    }
}
