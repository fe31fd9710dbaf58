using System;
using Jalvelix.Abstractions;
using Jalvelix.Models;
using Jalvelix.Pages.AddServiceHistory;
using Jalvelix.Resources.Texts;
using Jalvelix.Utilities;
using Jalvelix.Utilities.FormsControl.Popup.Popups.TypeSelection;
using Jalvelix.Utilities.Helper;
using Jalvelix.ViewModels;
using Jalvelix.Views.Popup;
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
            BindingContext = new AddEXpenseViewModel(isEditMode, expense);
        }

        protected override async void OnAppearing()
        {
            VehicleButton.Text = selectedVehicle;

            DescriptionButton.Text = Phrases.DescriptionTag;

            if (BindingContext != null)
            {
                double tempOdometer = (double)(((AddEXpenseViewModel)BindingContext).Odometer.Odometer);
                OdometerEntry.Number = tempOdometer;
            }
            
        }

        async void VehicleButton_Clicked(object sender, EventArgs e)
        {
            var typeBar = new TypeSelectionView(VehicleButton, selectedVehicle)
            {
                BindingContext = new TypeSelectionViewModel(BindingContext),
                Title = Labels.VehicleLabel
            };
            await Navigation.PushPopupAsync(typeBar);
        }

        void DescriptionButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SelectExpenseTypePage());
        }
    }
}
