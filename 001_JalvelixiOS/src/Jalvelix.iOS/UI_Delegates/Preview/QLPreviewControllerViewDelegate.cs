/*
 * Quick Look preview delegate that overrides nothing, so every callback keeps the base class
 * behavior.
 */
using QuickLook;
using Jalvelix.Utilities;

namespace Jalvelix.iOS.UI_Delegates.Preview
{
    public class QLPreviewControllerViewDelegate : QLPreviewControllerDelegate
    {
        public QLPreviewControllerViewDelegate()
        {
        }
    }
}
