/*
 * Adds no members to TimePicker, and the constructor only runs the base.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class BorderlessTimePicker : TimePicker
	{
		public BorderlessTimePicker()
		{
		}
	}
}
