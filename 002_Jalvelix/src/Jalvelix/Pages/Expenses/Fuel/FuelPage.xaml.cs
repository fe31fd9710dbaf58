/*
 * Shows a vehicle's fuel log and a detail panel for one fuel stop. FuelPageViewModel, built with
 * the vehicle and expense agents, supplies the list and drives the page's busy state. Tapping a
 * row slides a stack out of view and copies the row's fields into the detail controls, and a
 * button selection slides another stack back.
 */
using System;
using Syncfusion.XForms.Buttons;
using Jalvelix.Helpers;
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
    public partial class FuelPage : ContentPage
    {
        /// <summary>
        /// The fuel stop whose details the page shows.
        /// </summary>
        ExpenseItem Report;

        public FuelPage()
        {
            InitializeComponent();
            BindingContext = new FuelPageViewModel(ServiceContainer.Resolve<IVehicleAgent>(), ServiceContainer.Resolve<IExpenseAgent>(), Navigation);
            // Binds the page's IsBusy to the view model's IsBusy, so the page's busy state follows
            // the view model.
            this.SetBinding(IsBusyProperty, "IsBusy");
            
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The vehicle picker shows the log of the vehicle it is given: the primary one at first.
            var viewModel = (FuelPageViewModel)BindingContext;
            if (viewModel.Vehicle == null)
                await viewModel.GetPrimaryVehicleOnly();
            else
                viewModel.SelectedProviderChanged.Execute(null);
        }

        /// <summary>
        /// Keeps the picked row in Report. Clearing nativeListView afterwards lets the same row be
        /// picked again, and the null item raised by that clear stops at the guard.
        /// </summary>
        void FuelListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = e.SelectedItem;

            if (selectedItem is null)
                return;
            Report = selectedItem as ExpenseItem;

            nativeListView.SelectedItem = null;

        }

        async void nativeListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        async void Vetlist_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The slide runs before the fields are filled, moving FuelBackStack 1400 units up over
            // 250 ms.
            await FuelBackStack.TranslateTo(0, -1400, 250);

            ExpenseItem item = e.Item as ExpenseItem;
            this.Report = item;
            this.DateLabel.Text = Report.Date.ToShortDateString();

            idlbl.Text = item.Id.ToString();
            string notesLabel;

            // The station name serves both as the site picker's selection and as the full-name
            // text below.
            FuelSite.SelectedItem = item.StationName;
            notesLabel = item.Description;
            machine.Detail = notesLabel;

            // Amount and fuel figure use their default ToString, so their formatting follows the
            // current culture.
            Balance1.Text = item.Amount.ToString();
            GallonWaterInt.Text = item.FuelConsumptionFigure.ToString();
            this.StationNameFull.Text = item.StationName;
            this.ValuationSheetFull.Text = item.Description;


            Default.IsVisible = true;
        }

        async void Handle_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
        {
            // Uses the default TranslateTo duration to return MachineStack to its layout position.
            await MachineStack.TranslateTo(0, 0);
        }
    }
}
