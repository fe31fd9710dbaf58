/*
 * Lists vehicle insurance records from a view model built on the resolved IVehicleInsuranceAgent
 * and reloads them each time the page appears. Tapping a record opens AddVehicleInsurancePage in
 * edit mode for it, wrapped in a NavigationPage and pushed modally.
 */
using Syncfusion.XForms.Buttons;
using System;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Microsoft.EntityFrameworkCore;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class VehicleInsurancePage : ContentPage
    {
        public VehicleInsurancePage()
        {
            InitializeComponent();

            BindingContext = new VehicleInsurancePageViewModel(ServiceContainer.Resolve<IVehicleInsuranceAgent>());
        }

        /// <summary>
        /// Resetting the selection on every change keeps no row highlighted.
        /// </summary>
        void FeedListView_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            VehicleList.SelectedItem = null;
        }

        async void Vetlist_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var vehicle = e.Item as VehicleInsuranceItem;
            // Taps on anything that is not a VehicleInsuranceItem, including null, are ignored.
            if (vehicle == null)
            {
                return;
            }

            await Navigation.PushModalAsync(new NavigationPage(new AddVehicleInsurancePage(true, vehicle)));

            VehicleList.SelectedItem = null;
        }

        protected override async void OnAppearing()
        {
            // The selection is cleared before the reload, so no row stays highlighted when the
            // user comes back from the edit modal.
            VehicleList.SelectedItem = null;

            await ((VehicleInsurancePageViewModel)BindingContext).LoadVehicleInsurancesAsync();
        }
    }
}
