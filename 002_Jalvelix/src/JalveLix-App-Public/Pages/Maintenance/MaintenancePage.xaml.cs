using FormsToolkit;
using Plugin.InAppBilling;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.Utilities;
using Jalvelix.ViewModels;
using Jalvelix.Views;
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

            Device.StartTimer(new TimeSpan(0, 0, 0, 0, 0), () =>
            {
                bool spinnerLoading = false;
                for (int i = 0; i < VM.Pages.GetTreeChartForCars.Count; i++)
                {
                    if (VM.Pages.GetTreeChartForCars[i].IsSpinnerLoading)
                        spinnerLoading = true;
                }

                if (!spinnerLoading && VM.Pages.GetTreeChartForCarsTotal.IsSpinnerLoading && VM.Pages.GetTreeChartForCarsTotal.TreeMapDataCollection != null && VM.Pages.GetTreeChartForCarsTotal.TreeMapDataCollection.Count > 0)
                {
                    for (int i = 0; i < VM.Pages.GetTreeChartForCars.Count; i++)
                    {
                        VM.Pages.GetTreeChartForCars[i].IsSpinnerLoading = false;
                        VM.Pages.GetTreeChartForCars[i].IsSpinnerLoaded = true;

                        // Get the first tree map item and select it as default
                        if ((i + 1) == VM.Pages.Maintenance.SelectedCarIndex + 1)
                            VM.Pages.GetTreeChartForCars[i].TreeMap.SelectionIndex = 0;
                    }
                    VM.Pages.GetTreeChartForCarsTotal.IsSpinnerLoading = false;
                    VM.Pages.GetTreeChartForCarsTotal.IsSpinnerLoaded = true;
                    VM.Pages.GetTreeChartForCarsTotal.TreeMap.SelectionIndex = 0;

                    return false;
                }
                else
                    return true;
            });
        }

        private async void nativeListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (VM.Pages.Maintenance.IsScrolling)
                return;

            try
            {
                if(((ListView)sender).SelectedItem != null)
                    VM.Pages.Maintenance.SelectedMaintenance = ((ListView)sender).SelectedItem as MaintenanceRecordItem;
            }
            catch { }

            // Small delay so user sees the item as selected before continuing page update
            await Task.Delay(250);

            if (VM.Pages.Maintenance.SelectedMaintenance != null)
                await Navigation.PushAsync(new AddMaintPage(true, VM.Pages.Maintenance.SelectedMaintenance));

            VM.Pages.Maintenance.SelectedMaintenance = null;
            VM.Pages.Maintenance.AppointmentSource = new ObservableCollection<object>();
            VM.Pages.Maintenance.SelectedAppointmentItem = null;
            
            // Re render the page
            RenderPage();
        }

        /// <summary>
        /// Method to detect syncfusion selection mode change on the chart
        /// </summary>
        private void Handle_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
        {
            if (VM.Pages.Maintenance.IsScrolling)
                return;

            if (VM.Pages.GetTreeChartForCars[VM.Pages.Maintenance.SelectedCarIndex].IsSpinnerLoading || VM.Pages.GetTreeChartForCars[VM.Pages.Maintenance.SelectedCarIndex].TreeMap.SelectionIndex == -1)
                return;

            try
            {
                // Check if the selected segment is a month segment, ignoring empty months with no values
                JalvelixMonthBreakdownModel monthTemp = VM.Pages.GetTreeChartForCars[VM.Pages.Maintenance.SelectedCarIndex].TreeMapDataCollection[VM.Pages.GetTreeChartForCars[VM.Pages.Maintenance.SelectedCarIndex].TreeMap.SelectionIndex].Segments.Last().MonthBreakdown;
                if (monthTemp != null && monthTemp.LowCarMaintenance == 0 && monthTemp.MidCarMaintenance == 0 && monthTemp.HighCarMaintenance == 0)
                    VM.Pages.GetTreeChartForCars[VM.Pages.Maintenance.SelectedCarIndex].TreeMap.SelectionIndex = -1;
                else
                    VM.Pages.Maintenance.SelectedMaintItems = new ObservableCollection<MaintenanceRecordItem>(VM.Pages.Carrecord.MaintItemsAll.Where((c) => (c.Date.Month == VM.Pages.GetTreeChartForCars[VM.Pages.Maintenance.SelectedCarIndex].TreeMapDataCollection[VM.Pages.GetTreeChartForCars[VM.Pages.Maintenance.SelectedCarIndex].TreeMap.SelectionIndex].MonthIndex && c.Date.Year == int.Parse(VM.Pages.GetTreeChartForCars[VM.Pages.Maintenance.SelectedCarIndex].TreeMapDataCollection[VM.Pages.GetTreeChartForCars[VM.Pages.Maintenance.SelectedCarIndex].TreeMap.SelectionIndex].Year))));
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
                var activateToastResult = await VM.Pages.Carrecord.RefreshMaintenanceData(false, false);
                if (!string.IsNullOrEmpty(activateToastResult))
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (Settings.DeviceType != TargetPlatform.iOS)
                            MessageGadget.MakeToast($"Couldn't refresh: {activateToastResult}", FontSizeType.NormalText, new CancellationTokenSource().Token);
                        else
                            MessageGadget.MakeAlert("Refresh issue", $"Couldn't refresh: {activateToastResult}", "OK");
                    });
            }
            catch (Exception ex)
            {

            }

            try
            {
                VM.Pages.Maintenance.OverviewView = new MaintenanceOverviewView();
            }
            catch (Exception ex)
            {
                ex.Track();
            }
        }
    }
}
