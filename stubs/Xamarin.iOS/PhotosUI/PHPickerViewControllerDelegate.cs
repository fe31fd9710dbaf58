// Stand-in for Xamarin.iOS' PhotosUI (the iOS host, not served here): told what a person picked with the photo picker.
using Foundation;

namespace PhotosUI
{
    public class PHPickerViewControllerDelegate : NSObject
    {
        public virtual void DidFinishPicking(PHPickerViewController picker, PHPickerResult[] results) { }
    }
}
