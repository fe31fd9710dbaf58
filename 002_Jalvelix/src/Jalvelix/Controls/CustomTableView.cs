/*
 * Adds no members to TableView, and the constructor only runs the base.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class CustomTableView : TableView
	{
		public CustomTableView()
		{
		}
	}
}
