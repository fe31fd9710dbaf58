// Stand-in for Xamarin.iOS' QuickLook (the iOS host, not served here): an item the document preview shows.
using Foundation;

namespace QuickLook
{
    public class QLPreviewItem : NSObject
    {
        public virtual string ItemTitle => null;

        public virtual NSUrl ItemUrl => null;
    }
}
