/*
 * Code-behind for a page that lists maintenance records. It builds its view model from the
 * maintenance and vehicle agents resolved from ServiceContainer. RenderPage reloads the data when
 * the page appears, when a list row is chosen and when the chart's segment filter changes. A
 * chosen record opens AddMaintenancePage in edit mode. Each handler returns early while the view
 * model reports IsBusy, so taps during a refresh are ignored.
 */
using FormsToolkit;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.Utilities;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenancePage : ContentPage
    {
        public MaintenancePage()
        {
            InitializeComponent();

            // The agents come from ServiceContainer, so they must be registered before this page
            // is built. The page's own Navigation is passed so the view model can push pages.
            BindingContext = new MaintenancePageViewModel(ServiceContainer.Resolve<IMaintenanceAgent>(), ServiceContainer.Resolve<IVehicleAgent>(), Navigation);
        }

        /// <summary>
        /// The maintenance records the page shows, with their total.
        /// </summary>
        MaintenancePageViewModel ViewModel => (MaintenancePageViewModel)BindingContext;

        private async void nativeListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A tap during a refresh neither navigates nor starts a second refresh.
            if (ViewModel.IsBusy)
                return;

            try
            {
                if(((ListView)sender).SelectedItem != null)
                    ViewModel.SelectedMaintenance = ((ListView)sender).SelectedItem as MaintenanceItem;
            }
            catch { }

            // Small delay so user sees the item as selected before continuing page update
            await Task.Delay(250);

            // SelectedMaintenance stays as it was when the list's selection was cleared. It is
            // null after a completed visit, so a deselect event falls through without navigating.
            if (ViewModel.SelectedMaintenance != null)
                await Navigation.PushAsync(new AddMaintenancePage(true, ViewModel.SelectedMaintenance));

            // PushAsync completes once the edit page is pushed, so clearing here lets the same
            // record be chosen again on return.
            ViewModel.SelectedMaintenance = null;
            
            // Re render the page
            RenderPage();
        }

        /// <summary>
        /// Method to detect syncfusion selection mode change on the chart
        /// </summary>
        private void Handle_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
        {
            if (ViewModel.IsBusy)
                return;

            try
            {
                // The segment chosen is a year of the vehicle's records (the first, every year)
                ViewModel.SelectedDateFilterIndex = e.Index;
                RenderPage();
            }
            catch
            {

            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            RenderPage();
        }

        async void RenderPage()
        {
            try
            {
                // RefreshMaintenanceData returns a message on failure. A null or empty result
                // shows no alert, and a non-empty one is shown in a dialog marshalled onto the
                // main thread.
                var activateToastResult = await ViewModel.RefreshMaintenanceData();
                if (!string.IsNullOrEmpty(activateToastResult))
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("Refresh issue", $"Couldn't refresh: {activateToastResult}", "OK");
                    });
            }
            catch (Exception ex)
            {

            }
        }
    }
}
