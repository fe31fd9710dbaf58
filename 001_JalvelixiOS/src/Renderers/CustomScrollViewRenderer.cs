/*
 * Subclasses the iOS ScrollView renderer and overrides the hook called as an element is attached
 * or replaced.
 */
using Jalvelix;
using Jalvelix.iOS.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace Jalvelix.iOS.Renderers
{
    public class EditorCustomScrollViewRenderer : ScrollViewRenderer
    {
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {

        }

    }
}
