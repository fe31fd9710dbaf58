/*
 * Registers ExpenseImageRenderer as the iOS renderer for the Xamarin.Forms Image type; its only
 * override defers to ImageRenderer, so images render as the base class does.
 */
using CoreGraphics;
using Jalvelix.iOS.Renderers;
using CGRect = System.Drawing.RectangleF;
using UIKit;
using Jalvelix.Controls;
using Jalvelix.ViewModels;
using Jalvelix;
using Jalvelix.Models;
using Xamarin.Forms.Platform.iOS;
using Xamarin.Forms;
using Foundation;

[assembly: ExportRenderer(typeof(Image), typeof(ExpenseImageRenderer))]
namespace Jalvelix.iOS.Renderers
{
    public class ExpenseImageRenderer : ImageRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);
        }
    }
}
