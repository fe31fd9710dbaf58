/*
 * Subclasses the stock iOS Picker renderer and overrides the hook that runs when a Forms Picker
 * attaches or detaches.
 */
using CoreGraphics;
using Foundation;
using UIKit;
using Jalvelix;
using Jalvelix.iOS;
using Jalvelix.iOS.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace Jalvelix.iOS.Renderers
{
    public class TransparentPickerRenderer : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
        }
    }
}
