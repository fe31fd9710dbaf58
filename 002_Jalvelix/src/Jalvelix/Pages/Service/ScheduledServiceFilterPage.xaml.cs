/*
 * Filter page bound to the DiffableScheduledServiceViewModel passed in, not a new one, so filter
 * choices act on the caller's list directly. Each appearance reloads shops and vehicles before the
 * base handler runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvelix.ViewModels;
using Jalvelix.Models;
using Jalvelix.Controls;
using Syncfusion.XForms.Buttons;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduledServiceFilterPage : ContentPage
    {
        public ScheduledServiceFilterPage(DiffableScheduledServiceViewModel viewModel)
        {
            this.InitializeComponent();
            this.MainSection.BackgroundColor = Color.FromHex("#FFFFFF");

            this.BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            var viewModels = (DiffableScheduledServiceViewModel)this.BindingContext;
            viewModels.ExecuteRefreshShops();
            viewModels.ExecuteRefreshVehicles();
            base.OnAppearing();
        }


        public void GetTableView()
        {
            this.ListView_TableView.HasUnevenRows = true;
            // Padding is 8 on the left and right and 10 on the top and bottom.
            this.ListView_TableView.Padding = new Thickness(8, 10, 8, 10);
        }
    }
}
