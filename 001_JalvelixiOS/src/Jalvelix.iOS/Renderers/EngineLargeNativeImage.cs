/*
 * Registers EngineLargeNativeImage as the iOS renderer for the EngineImageLarge control, keeping
 * the stock ImageRenderer behavior unchanged.
 */
using UIKit;
using Jalvelix;
using Jalvelix.Controls;
using Jalvelix.iOS.Renderers;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
[assembly: ExportRenderer(typeof(Jalvelix.Controls.EngineImageLarge), typeof(EngineLargeNativeImage))]
namespace Jalvelix.iOS.Renderers
{
	public class EngineLargeNativeImage : ImageRenderer
	{ 
		public EngineLargeNativeImage() : base()
		{
			
		}
	}
}
