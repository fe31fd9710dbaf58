/*
 * Registers as the iOS renderer for every Xamarin.Forms Image. When no earlier element was
 * attached, it builds a CustomPreviewInteractionDelegate for the current Image element.
 */
using Jalvelix.iOS.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: ExportRenderer(typeof(Image), typeof(BookmarkImageRenderer))]
namespace Jalvelix.iOS.Renderers
{
    public class BookmarkImageRenderer : ImageRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);

            // OldElement is null only when this renderer had no element before, so the delegate is
            // built on first attach and not on element swaps.
            if (e.OldElement == null)
            {

                CustomPreviewInteractionDelegate customBookmarkPreviewInteractionDelegate = new CustomPreviewInteractionDelegate(Element);

            }
        }
    }
}
