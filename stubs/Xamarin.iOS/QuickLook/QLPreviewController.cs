// Stand-in for Xamarin.iOS' QuickLook (the iOS host, not served here): the document preview. It draws nothing;
// it holds the source of the items it shows.
using UIKit;

namespace QuickLook
{
    public class QLPreviewController : UIViewController
    {
        public QLPreviewControllerDataSource DataSource { get; set; }

        public QLPreviewControllerDelegate Delegate { get; set; }
    }
}
