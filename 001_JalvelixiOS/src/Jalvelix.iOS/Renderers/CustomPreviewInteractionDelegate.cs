using Foundation;
using Xamarin.Forms;

namespace Jalvelix.iOS.Renderers
{
    /// <summary>
    /// The force-touch preview of an image that BookmarkImageRenderer draws: it keeps the image it previews.
    /// </summary>
    public class CustomPreviewInteractionDelegate : NSObject
    {
        /// <summary>
        /// Held for this delegate's whole life, so the previewed image stays referenced while the
        /// delegate exists.
        /// </summary>
        readonly Image _Element;

        public CustomPreviewInteractionDelegate(Image element)
        {
            _Element = element;
        }
    }
}
