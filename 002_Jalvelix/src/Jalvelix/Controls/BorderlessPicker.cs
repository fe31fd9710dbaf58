/*
 * Adds no members to Picker, so only its type sets it apart.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class BorderlessPicker : Picker
	{
		public BorderlessPicker()
		{

		}
	}
}
