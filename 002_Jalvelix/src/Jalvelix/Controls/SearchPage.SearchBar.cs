using Xamarin.Forms;

namespace Jalvelix.Controls
{
    /// <summary>
    /// The search bar of the page, which the page shows.
    /// </summary>
    public partial class SearchPage
    {
        readonly SearchBar searchBar = new SearchBar();

        public SearchPage()
        {
            Content = searchBar;
        }
    }
}
