/*
 * Subclasses the stock iOS TimePicker renderer and overrides the hook that runs when a Forms
 * TimePicker attaches or detaches.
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
    public class BorderlessTimePickerRenderer : TimePickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<TimePicker> e)
        {
            
        }
    }
}
