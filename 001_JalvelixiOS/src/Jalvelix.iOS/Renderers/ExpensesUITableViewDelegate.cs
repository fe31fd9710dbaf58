/*
 * Table view delegate for the expenses page, taking an optional ExpensePageViewModel and declaring
 * fields for a view model and an ExpenseItem.
 */
using UIKit;
using Jalvelix.Constants;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Resources;
using Jalvelix.ViewModels;
using Jalvelix.Views;

namespace Jalvelix.iOS
{
    public class ExpensesUITableViewDelegate : UITableViewDelegate
    {
        private ExpensePageViewModel _ViewModel;
        private ExpenseItem _Expense;

        public ExpensesUITableViewDelegate(ExpensePageViewModel viewModel = null)
        {
        }
    }
}
