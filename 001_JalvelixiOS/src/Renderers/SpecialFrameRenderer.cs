/*
 * Subclasses the iOS Frame renderer and overrides the hook that runs when a Forms Frame attaches
 * or detaches.
 */
using Jalvelix;
using Jalvelix.iOS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace Jalvelix.iOS.Renderers
{
    public class SpecialFrameRenderer : FrameRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {                   
        }
    }
}
