using Foundation;
using QuickLook;

namespace Jalvelix.iOS
{
    public class PreviewControllerDS : QLPreviewControllerDataSource
    {
        private QLPreviewItem _item;

        public PreviewControllerDS (QLPreviewItem item)
        {
            _item = item;
        }
    }
}
