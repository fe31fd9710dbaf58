/*
 * Code-behind for the mileage overview page, which binds a MileagePageViewModel and reaches chart
 * and list state through VM.Pages. A timer started in the constructor polls until the monthly
 * chart data has loaded, then switches every chart's spinner flags from loading to loaded. Tapping
 * the list opens AddMileagePage after checks that a vehicle exists, and for a non-zero mileage
 * type that at least two vehicles are present. Choosing a chart segment narrows the active items
 * to those with a matching Stamp. RenderPage refreshes the overview view when a vehicle is present
 * and otherwise replaces it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.Utilities;
using Jalvelix.ViewModels;
using Jalvelix.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsToolkit;
using Syncfusion.XForms.Buttons;
using Jalvelix.Enums;
using Jalvelix.IContracts;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MileagePage : ContentPage
    {
        /// <summary>
        /// The page's view model, which its lines reach as VM.Pages.Milage (another version's global view models).
        /// </summary>
        MileagePageViewModel VM => (MileagePageViewModel)BindingContext;

        public MileagePage()
        {
            InitializeComponent();

            BindingContext = new MileagePageViewModel(ServiceContainer.Resolve<IVehicleAgent>(), ServiceContainer.Resolve<IMileageAgent>(), Navigation);

            // The callback keeps running while it returns true and stops at the first false.
            Device.StartTimer(new TimeSpan(0, 0, 0, 0, 0), () =>
            {
                bool spinnerLoading = false;
                // Any one monthly chart still loading keeps spinnerLoading true for this tick.
                for (int i = 0; i < VM.Pages.GetMonthlyMilesCharts.Count; i++)
                {
                    if (VM.Pages.GetMonthlyMilesCharts[i].IsSpinnerLoading)
                        spinnerLoading = true;
                }

                // Finishing needs three things: no monthly chart loading, the total chart still
                // marked loading, and at least one active item in the total. For example, a null
                // or empty MonthlyMilesActiveItems keeps the timer polling.
                if (!spinnerLoading && VM.Pages.GetMonthlyMilesChartTotal.IsSpinnerLoading && VM.Pages.GetMonthlyMilesChartTotal.MonthlyMilesActiveItems != null && VM.Pages.GetMonthlyMilesChartTotal.MonthlyMilesActiveItems.Count > 0)
                {
                    for (int i = 0; i < VM.Pages.GetMonthlyMilesCharts.Count; i++)
                    {
                        VM.Pages.GetMonthlyMilesCharts[i].IsSpinnerLoading = false;
                        VM.Pages.GetMonthlyMilesCharts[i].IsSpinnerLoaded = true;
                    }
                    VM.Pages.GetMonthlyMilesChartTotal.IsSpinnerLoading = false;
                    VM.Pages.GetMonthlyMilesChartTotal.IsSpinnerLoaded = true;

                    // Returning false stops the timer, so the flags are switched only once.
                    return false;
                }
                else
                    return true;
            });
        }

        /// <summary>
        /// The trips of the vehicle given.
        /// </summary>
        public MileagePage(VehicleItem vehicle) : this()
        {
            // The vehicle is set after the parameterless constructor has bound the view model and
            // started the timer.
            VM.Vehicle = vehicle;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            RenderPage();
        }

        async private void MileageListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Mileage type 0 only needs some vehicle. Any other type also needs at least two
            // vehicles in VehicleBag.
            if (VM.Pages.Milage.SelectedMileageType == 0)
            {
                if (VM.HasVehicle == false)
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        // A true result from VerifyAndDisplayToast leaves the handler before
                        // navigation. A false result falls through to opening AddMileagePage.
                        if (await this.VM.Pages.Configuration.VerifyAndDisplayToast("Can't add!", $"Looks like you have be removed from the Beta Program for iOS!\n\nuse the Android version if you want to participate!", FontSizeType.NormalText))
                            return;
                    }
                    else
                    {
                        if (await this.VM.Pages.Configuration.VerifyAndDisplayToast("Can't add!", $"Please add a car first!", FontSizeType.NormalText))
                            return;
                    }
                }
            }
            else
            {
                // With no vehicle or fewer than two, the toast is shown. An exception from it is
                // written to debug output, and navigation still follows.
                if (VM.HasVehicle == false || VM.Pages.Milage.VehicleBag.Count < 2)
                {
                    try
                    {
                        if (await this.VM.Pages.Configuration.VerifyAndDisplayToast("Awww!", $"Looks like you haven't connected a secondary vehicle to JalveLix yet!\n\nGo to Settings and add it so I can unnder the current secondary vehicle name!", FontSizeType.NormalText))
                            return;
                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex);
                    }
                }
            }

            // Reached when the checks pass or a toast returns false; the push is not awaited.
            Navigation.PushAsync(new AddMileagePage(false));
        }

        private void MileageListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Selection changes are ignored while the list is scrolling, so the selected item is
            // kept.
            if (VM.Pages.Milage.IsScrolling)
                return;

            VM.Pages.Milage.SelectedMileageItem = null;
        }

        void Handle_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
        {
            if (VM.Pages.Milage.IsScrolling)
                return;

            // Leaves when the current chart is still loading or has no selected segment
            // (SelectionIndex -1), because selectionIndex is used below to index
            // MonthlyMilesDisplayItems.
            if (VM.Pages.GetMonthlyMilesCharts[VM.Pages.Milage.SelectedMilesDataAndMaintenanceIndex].IsSpinnerLoading || VM.Pages.GetMonthlyMilesCharts[VM.Pages.Milage.SelectedMilesDataAndMaintenanceIndex].MilageChart.SelectionIndex == -1)
                return;

            try
            {
                int selectionIndex = VM.Pages.GetMonthlyMilesCharts[VM.Pages.Milage.SelectedMilesDataAndMaintenanceIndex].MilageChart.SelectionIndex;

                // Takes the Stamp of the display item at the selected index and keeps every active
                // item with that Stamp. For example, segment 3 lists all active trips sharing
                // display item 3's Stamp. An out-of-range index throws, the exception is
                // swallowed, and the previous group stays.
                VM.Pages.Milage.MilageActiveGroupItems = new List<MileageItem>(VM.Pages.GetMonthlyMilesCharts[VM.Pages.Milage.SelectedMilesDataAndMaintenanceIndex].MonthlyMilesActiveItems.Where((c) => (c.Stamp == VM.Pages.GetMonthlyMilesCharts[VM.Pages.Milage.SelectedMilesDataAndMaintenanceIndex].MonthlyMilesDisplayItems[selectionIndex].Stamp))).ToList();
            }
            catch
            {

            }
        }

        private void nativeListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (VM.Pages.Milage.IsScrolling)
                return;

            // Once a mileage is selected, the list's own highlight is cleared.
            if (VM.Pages.Milage.SelectedMileage != null)
                ((ListView)sender).SelectedItem = null;
        }

        async void RenderPage()
        {
            try
            {
                // An existing view is refreshed only while the view model reports a vehicle.
                // Otherwise a new MileageOverviewView replaces it, which also covers the first
                // appearance, when none exists yet.
                if (VM.Pages.Milage.MileageOverviewView != null && VM.HasVehicle == true)
                {
                    await VM.Pages.Milage.MileageOverviewView.RefreshView();
                }
                else
                {
                    VM.Pages.Milage.MileageOverviewView = new MileageOverviewView();
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
        }
    }
}
