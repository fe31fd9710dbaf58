/*
 * Lists the user's vehicles. VehiclePageViewModel reloads them on each appearance, and tapping a
 * cell hands that cell's VehicleItem to the view model's GoToVehicleAsync.
 */
using Jalvelix.Controls;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GaragePage : ContentPage
    {
        public GaragePage()
        {
            InitializeComponent();

            BindingContext = new VehiclePageViewModel(ServiceContainer.Resolve<IVehicleAgent>(), Navigation);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await ((VehiclePageViewModel)BindingContext).LoadVehiclesAsync();
        }

        async void VehiclesListView_CellItemTaped(object sender, VehiclesCustomListViewCell cell)
        {
            // The cell's BindingContext must be a VehicleItem; any other type makes the cast
            // throw.
            await ((VehiclePageViewModel)BindingContext).GoToVehicleAsync((VehicleItem)cell.BindingContext);
        }
    }
}
