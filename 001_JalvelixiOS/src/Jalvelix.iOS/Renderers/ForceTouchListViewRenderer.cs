/*
 * Registers as the iOS renderer for every Xamarin.Forms ListView. It passes element changes
 * straight to the standard ListViewRenderer and adds no handling of its own.
 */
using Jalvelix.iOS.Renderers;
using Xamarin.Forms.Platform.iOS;
using Xamarin.Forms;
using UIKit;
using CoreGraphics;
using Jalvelix.Statics;
using Jalvelix.Pages;
using Jalvelix.Enums;
using Jalvelix.Models;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

[assembly: ExportRenderer(typeof(ListView), typeof(ForceTouchListViewRenderer))]
namespace Jalvelix.iOS.Renderers
{
    public class ForceTouchListViewRenderer : ListViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
        }
    }
}
