/*
 * Form for adding or editing a fuel stop. On save, the page's controls are read and copied into
 * the ExpenseItem held by AddFuelPageViewModel, which then runs SaveAsync. The view model is built
 * in the constructor with the vehicle and expense agents, and it fetches vehicles each time the
 * page appears.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFuelPage : ContentPage
    {
        /// <summary>
        /// The fuel stop that the form edits: its view model's expense.
        /// </summary>
        ExpenseItem FuelingExpense
        {
            // Reads and writes go through the view model, so the page keeps no copy of its own;
            // the cast throws if BindingContext is replaced by another type.
            get => ((AddFuelPageViewModel)BindingContext).ExpenseItem;
            set => ((AddFuelPageViewModel)BindingContext).ExpenseItem = value;
        }

        public AddFuelPage(bool isEditMode, ExpenseItem expense = null)
        {
            InitializeComponent();
            BindingContext = new AddFuelPageViewModel(Navigation, ServiceContainer.Resolve<IVehicleAgent>(), ServiceContainer.Resolve<IExpenseAgent>(), isEditMode, expense);
            // A new entry starts on today's date; an edited one is set on the view model's
            // ExpenseItem in addition to being passed to its constructor.
            if (expense == null)
                Date.Date = DateTime.Today.Date;
            else
                FuelingExpense = expense;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including a return from pages pushed over this one, so the
            // vehicle list is fetched again each time.
            await ((AddFuelPageViewModel)BindingContext).GetVehicles();
        }

        async void OnButtonClicked(object sender, EventArgs e)
        {
            // No expense yet means a new entry, created here with the fuel type.
            if (FuelingExpense == null)
            {

                FuelingExpense = new ExpenseItem();
                FuelingExpense.ExpenseType = (int)ExpenseType.Fuel;
              
            }

             
            // The toggle is copied before the checks below, so if a check fails and returns, the
            // expense already holds the new tank flag.
            if (Fuelling.IsToggled)
            {
                FuelingExpense.IsTankCompletelyFilled = true;

            }
            else
            {
                FuelingExpense.IsTankCompletelyFilled = false;
            }

            if (Date.Date == null)
            {
                await DisplayAlert("Missing input", "date", "OK");
                return;
            }
            // A null field keeps the station name already on the expense, as for an edited entry.
            // An empty string replaces it and then fails the whitespace check below.
            if (StationNameFull.Text != null)
            {
                FuelingExpense.StationName = StationNameFull.Text;
            }
            if (String.IsNullOrWhiteSpace(FuelingExpense.StationName))
            {
                await DisplayAlert("Missing input", "site type", "OK");
                return;
            }
            FuelingExpense.Date = this.Date.Date;
            FuelingExpense.Description = this.ValuationSheetFull.Text;


            byte[] imageArray;
            string ext = "jpeg";

            // Text that does not parse as a decimal in the current culture, including empty or
            // null text, saves as 0: "abc" gives 0, while "12.5" gives 12.5 where the dot is the
            // decimal separator.
            FuelingExpense.Amount = decimal.TryParse(Price.Text, out var amount) ? amount : 0;
            // Type and name are set again here for edited entries too, so every save stores a fuel
            // expense named after the enum value.
            FuelingExpense.ExpenseType = (int)ExpenseType.Fuel;
            FuelingExpense.ExpenseName = ExpenseType.Fuel.ToString();

            Task t = ((AddFuelPageViewModel)BindingContext).SaveAsync();

            await t;

            async void AsyncTask(Task t)
            {
                await t;
            }

            t.ContinueWith(AsyncTask);

            var nav = ((NavigationPage)Application.Current.MainPage);
        }
    }

}
