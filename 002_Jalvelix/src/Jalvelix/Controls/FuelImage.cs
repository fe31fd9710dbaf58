/*
 * Adds no members to Image, and the constructor only runs the base.
 */
using Xamarin.Forms;
namespace Jalvelix.Controls
{
	public class FuelImage : Image
	{
		public FuelImage()
		{

		}

	}
}
