/*
 * Registers BookmarkNativeImage as the iOS renderer for the BookmarkImage control, keeping stock
 * ImageRenderer behavior unchanged.
 */
using UIKit;
using Jalvelix;
using Jalvelix.Controls;
using Jalvelix.iOS.Renderers;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
[assembly: ExportRenderer(typeof(Jalvelix.Controls.BookmarkImage), typeof(BookmarkNativeImage))]
namespace Jalvelix.iOS.Renderers
{
	public class BookmarkNativeImage : ImageRenderer
	{ 
		public BookmarkNativeImage() : base()
		{
			
		}
	}
}
