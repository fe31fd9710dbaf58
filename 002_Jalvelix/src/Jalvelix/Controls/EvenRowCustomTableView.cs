/*
 * Adds no members to TableView, so only its type sets it apart.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class EvenRowCustomTableView : TableView
	{
		public EvenRowCustomTableView()
		{
		}
	}
}
