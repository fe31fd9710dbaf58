/*
 * Routes search bar events to the expense page view model and to the search controller given at
 * construction. Typing runs a text search once three or more characters are present, and shorter
 * or empty text reloads the expense categories. The search button closes the bar, and cancel
 * either clears the text or closes the bar.
 */
using UIKit;
using Jalvelix.Utilities;
using Jalvelix.ViewModels;

namespace Jalvelix.iOS.Delegates
{
    public class ExpenseSearchBarDelegate : UISearchBarDelegate
    {
        private readonly ExpensePageViewModel _ViewModel;
        private UISearchController _SearchBarController;

        public ExpenseSearchBarDelegate(UISearchController searchBarController, ExpensePageViewModel viewModel)
        {
            _SearchBarController = searchBarController;
            _ViewModel = viewModel;
        }

        public override async void TextChanged(UISearchBar searchBar, string searchText)
        {
            // Example: "ab" reloads all categories, while "abc" starts a search.
            if( !string.IsNullOrEmpty(searchText) && searchText?.Length >= 3)
            {
                await _ViewModel.SearchForText(searchText);
            }
            else
            {
                await _ViewModel.LoadExpenseCategoriesAsync();
            }
        }

        public override async void SearchButtonClicked(UISearchBar searchBar)
        {
            await _ViewModel.CloseSearchBarAsync(_SearchBarController);
        }

        /// <summary>
        /// A cancel on a filled bar only clears the text and reloads the categories; a second
        /// cancel on the now empty bar closes it.
        /// </summary>
        public override async void CancelButtonClicked(UISearchBar searchBar)
        {
            var sb = searchBar;

            if (string.IsNullOrEmpty(sb.Text))
            {
                await _ViewModel.CloseSearchBarAsync(_SearchBarController);
            }
            else
            {
                searchBar.Text = string.Empty;

                await _ViewModel.LoadExpenseCategoriesAsync();
            }
        }
    }
}
