/*
 * Registers ICloudNativeImage as the iOS renderer for the ICloudImage control, keeping stock
 * ImageRenderer behavior unchanged.
 */
using UIKit;
using Jalvelix;
using Jalvelix.Controls;
using Jalvelix.iOS.Renderers;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
[assembly: ExportRenderer(typeof(Jalvelix.Controls.ICloudImage), typeof(ICloudNativeImage))]
namespace Jalvelix.iOS.Renderers
{
	public class ICloudNativeImage : ImageRenderer
	{ 
		public ICloudNativeImage() : base()
		{
			
		}
	}
}
