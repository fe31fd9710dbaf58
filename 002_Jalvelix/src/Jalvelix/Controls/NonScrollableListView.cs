/*
 * Adds no members to ListView, so only its type sets it apart.
 */
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class NonScrollableListView : ListView
	{
        public NonScrollableListView()
		{
		}
	}
}
