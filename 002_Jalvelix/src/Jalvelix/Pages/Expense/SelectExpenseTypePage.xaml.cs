/*
 * Lets the user set an expense's type by tapping one value of ExpenseType. The page writes
 * straight into the ExpenseItem it was given, so the caller sees the change through its own
 * reference once this page is popped.
 */
using System;
using Jalvelix.Enums;
using Jalvelix.Models;
using Jalvelix.Resources.Texts;
using Jalvelix.Utilities.Validation;
using Jalvelix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectExpenseTypePage : ContentPage
    {
        readonly ExpenseItem _Expense;

        /// <summary>
        /// Lists the types of expense; the one tapped becomes the type of the expense.
        /// </summary>
        public SelectExpenseTypePage(ExpenseItem expense)
        {
            InitializeComponent();
            _Expense = expense;
            ExpenseTypesListView.ItemsSource = Enum.GetValues(typeof(ExpenseType));
        }

        async void ExpenseTypesListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Stores both the enum's numeric value and its member name as ToString gives it.
            _Expense.ExpenseType = (int)(ExpenseType)e.Item;
            _Expense.ExpenseName = e.Item.ToString();
            await Navigation.PopAsync();
        }
    }
}
