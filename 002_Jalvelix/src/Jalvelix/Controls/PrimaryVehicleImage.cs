/*
 * Declares two Image subclasses, and neither adds members to the base.
 */
using Xamarin.Forms;
namespace Jalvelix.Controls
{
	public class PrimaryVehicleImage : Image
	{
		public PrimaryVehicleImage()
		{
			
		}

	}

	public class DarkPrimaryVehicleImage : Image
	{
		public DarkPrimaryVehicleImage()
		{
			
		}

	}
}
