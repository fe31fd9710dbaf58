/*
 * Subclasses the iOS tabbed-page renderer and overrides ViewWillAppear, which runs before the tab
 * bar shows.
 */
using Jalvelix.iOS.Renderers;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace Jalvelix.iOS.Renderers
{
    public class TabBarRenderer : TabbedRenderer
    {
        public override void ViewWillAppear(bool animated)
        {

        }
    }
}
