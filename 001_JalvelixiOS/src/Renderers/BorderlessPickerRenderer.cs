/*
 * Subclasses the stock iOS Picker renderer and overrides the hook that runs when a Forms Picker
 * attaches or detaches.
 */
using CoreGraphics;
using Foundation;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Jalvelix;
using Jalvelix.iOS.Renderers;

namespace Jalvelix.iOS.Renderers
{
    public class BorderlessPickerRenderer : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            
        }
    }
}
