using Jalvelix.ViewModels;
using Xamarin.Forms;

namespace Jalvelix.Pages
{
    /// <summary>
    /// The dashboard as it appears, the underlines of its categories, and the day a person picks.
    /// </summary>
    public partial class DashboardPage
    {
        /// <summary>
        /// Throws if BindingContext is not a DashboardPageViewModel. The constructor sets one.
        /// </summary>
        DashboardPageViewModel VM => (DashboardPageViewModel)BindingContext;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including a return from a pushed page, so the dashboard
            // reloads each time.
            VM.LoadOnAppearing();
        }

        /// <summary>
        /// No category is underlined.
        /// </summary>
        void Clearsynclines()
        {
            // The tap handlers call this first, so only the tapped category's line stays visible.
            PCFuelLine.IsVisible = false;
            PCVehiclePaymentLine.IsVisible = false;
            PCMaintenanceLine.IsVisible = false;
            PCVehiclePartsLine.IsVisible = false;
            PCVehicleWashLine.IsVisible = false;
            PCParkingLine.IsVisible = false;
            PCRentalLine.IsVisible = false;
            PCTollsLine.IsVisible = false;
            PCOtherLine.IsVisible = false;
        }

        /// <summary>
        /// A day picked: the vehicle used on it and what it cost.
        /// </summary>
        void ReportDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            VM.ShowReportOfDate(e.NewDate);
        }
    }
}
