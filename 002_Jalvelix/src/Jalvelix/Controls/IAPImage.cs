/*
 * Adds no members to Image, so only its type sets it apart.
 */
using Xamarin.Forms;
namespace Jalvelix.Controls
{
	public class IAPImage : Image
	{
		public IAPImage()
		{

		}

	}
}
