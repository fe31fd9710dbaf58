using System.Threading.Tasks;
using UIKit;
using Jalvelix.ViewModels;

namespace Jalvelix.iOS.Delegates
{
    /// <summary>
    /// The expense page's search bar, as its delegate closes it.
    /// </summary>
    public static class ExpenseSearch
    {
        /// <summary>
        /// Leaves the search: the search bar goes and all the expenses show again.
        /// </summary>
        public static async Task CloseSearchBarAsync(this ExpensePageViewModel viewModel, UISearchController searchBarController)
        {
            searchBarController.Active = false;
            viewModel.IsInSearchMode = false;
            await viewModel.LoadExpenseCategoriesAsync();
        }
    }
}
