/*
 * Registers VehicleLargeNativeImage as the iOS renderer for the VehicleImageLarge control, keeping
 * the stock ImageRenderer behavior unchanged.
 */
using UIKit;
using Jalvelix;
using Jalvelix.Controls;
using Jalvelix.iOS.Renderers;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
[assembly: ExportRenderer(typeof(Jalvelix.Controls.VehicleImageLarge), typeof(VehicleLargeNativeImage))]
namespace Jalvelix.iOS.Renderers
{
	public class VehicleLargeNativeImage : ImageRenderer
	{ 
		public VehicleLargeNativeImage() : base()
		{
			
		}
	}
}
