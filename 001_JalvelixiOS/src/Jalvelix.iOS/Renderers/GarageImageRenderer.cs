/*
 * Image renderer whose element-change handling only defers to the base ImageRenderer, plus a
 * FormsUIImageView subclass that adds no members.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Jalvelix.iOS.Renderers;
using CoreGraphics;
using Xamarin.Forms.Internals;

namespace Jalvelix.iOS.Renderers
{
    public class GarageImageRenderer : ImageRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);

        }

    }

    public class GarageNativeImage : FormsUIImageView
    {

    }

}
