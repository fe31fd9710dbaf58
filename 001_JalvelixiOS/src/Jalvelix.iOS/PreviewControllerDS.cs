/*
 * QuickLook data source for exactly one item: the count is always 1 and every index returns the
 * item given at construction.
 */
using System;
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

        public override nint PreviewItemCount(QLPreviewController controller)
        {
            return 1;
        }

        public override QLPreviewItem GetPreviewItem(QLPreviewController controller, nint index)
        {
            return _item;
        }
    }
}
