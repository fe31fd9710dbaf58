// Stand-in for Xamarin.iOS' QuickLook (the iOS host, not served here): told what happens to the document preview.
using Foundation;

namespace QuickLook
{
    public class QLPreviewControllerDelegate : NSObject
    {
    }
}
