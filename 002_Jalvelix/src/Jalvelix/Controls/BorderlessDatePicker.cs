/*
 * Adds no members to DatePicker, and the constructor only runs the base.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class BorderlessDatePicker : DatePicker
	{
		public BorderlessDatePicker()
		{
		}
	}
}
