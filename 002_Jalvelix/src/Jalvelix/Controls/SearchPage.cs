/*
 * Partial page whose write-only properties pass the placeholder, search text and search command
 * straight to its searchBar.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public partial class SearchPage : ContentPage
	{

		public string SearchPlaceHolderText { set => searchBar.Placeholder = value; }
		public string SearchText { set => searchBar.Text = value; }
		public ICommand SearchCommand { set => searchBar.SearchCommand = value; }
	}
}
