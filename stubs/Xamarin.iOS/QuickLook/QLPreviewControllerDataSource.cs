// Stand-in for Xamarin.iOS' QuickLook (the iOS host, not served here): what the document preview shows.
using System;
using Foundation;

namespace QuickLook
{
    public abstract class QLPreviewControllerDataSource : NSObject
    {
        public abstract nint PreviewItemCount(QLPreviewController controller);

        public abstract QLPreviewItem GetPreviewItem(QLPreviewController controller, nint index);
    }
}
