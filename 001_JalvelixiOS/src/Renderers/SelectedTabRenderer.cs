/*
 * Subclasses the iOS tabbed-page renderer with three members: a static Initialize entry point, a
 * ViewWillAppear override that runs before the tabs show, and an UpdateItem helper that takes a
 * tab bar item and an icon name.
 */
using Jalvelix.iOS.Renderers;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace Jalvelix.iOS.Renderers
{
    public class SelectedTabPageRenderer : TabbedRenderer 
    {
        public static void Initialize()
        {
            
        }

        public override void ViewWillAppear(bool animated)
        {
            
        }

        void UpdateItem(UITabBarItem item, string icon)
        {
            
        }
    }
}
