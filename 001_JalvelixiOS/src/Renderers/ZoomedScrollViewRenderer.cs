/*
 * Subclasses the iOS ScrollView renderer and keeps a MediaItem field beside its element-change
 * hook.
 */
using Jalvelix.iOS.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace Jalvelix.iOS.Renderers
{
    public class ZoomedScrollViewRenderer : ScrollViewRenderer
    {
        Jalvelix.Models.MediaItem _Media;
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            
        }
    }
}
