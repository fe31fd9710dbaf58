using Jalvelix.Contracts;
using Jalvelix.ViewModels;
using Jalvelix.Models;
using Jalvelix.Pages.Vehicle;
using Jalvelix.Library.Contracts;
using Jalvelix.Library.Bases;
using Jalvelix.Library.Utilities;
using Jalvelix.IContracts;
using Xamarin.Forms;

namespace Jalvelix.Pages
{
    public partial class SelectVehiclePage : ContentPage
    {
        public SelectVehiclePage(ISelectableVehicleViewModel parentViewModel)
        {
            InitializeComponent();
        }

        private void VehiclesListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
