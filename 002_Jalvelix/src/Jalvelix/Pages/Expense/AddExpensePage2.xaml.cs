/*
 * Edits one expense through an AddFuelPageViewModel built from the navigation, the vehicle and
 * expense agents, the edit flag and the expense, which is null for a new one. On each appearance
 * the vehicle button, the description button and the odometer entry are refilled from that model.
 * The vehicle popup gets the model itself, and the expense-type page gets its ExpenseItem, so
 * choices made there land in the objects this page reads.
 */
using System;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Resources.Texts;
using Jalvelix.Services;
using Jalvelix.Utilities;
using Jalvelix.Utilities.Helper;
using Jalvelix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddExpensePage2 : ContentPage
    {
        public AddExpensePage2(bool isEditMode, ExpenseItem expense = null)
        {
            InitializeComponent();
            BindingContext = new AddFuelPageViewModel(Navigation, ServiceContainer.Resolve<IVehicleAgent>(), ServiceContainer.Resolve<IExpenseAgent>(), isEditMode, expense);
        }

        /// <summary>
        /// The name of the vehicle that the expense is for.
        /// </summary>
        string selectedVehicle => ((AddFuelPageViewModel)BindingContext).Vehicle?.Name;

        protected override async void OnAppearing()
        {
            VehicleButton.Text = selectedVehicle;

            DescriptionButton.Text = Phrases.DescriptionTag;

            if (BindingContext != null)
            {
                // The mileage is read from the model's ExpenseItem on every appearance, so a value
                // changed elsewhere shows on return.
                double tempOdometer = (double)(((AddFuelPageViewModel)BindingContext).ExpenseItem.VehicleMileage);
                OdometerEntry.Text = tempOdometer.ToString();
            }
            
        }

        async void VehicleButton_Clicked(object sender, EventArgs e)
        {
            var typeBar = new SelectVehiclePage((AddFuelPageViewModel)BindingContext)
            {
                Title = Labels.VehicleLabel
            };
            // The popup gets this page's own view model, so the vehicle picked there is the one
            // selectedVehicle reads.
            await Navigation.PushPopupAsync(typeBar);
        }

        void DescriptionButton_Clicked(object sender, EventArgs e)
        {
            // Passes the model's ExpenseItem itself, which SelectExpenseTypePage changes in place
            // before popping back.
            Navigation.PushAsync(new SelectExpenseTypePage(((AddFuelPageViewModel)BindingContext).ExpenseItem));
        }
    }
}
