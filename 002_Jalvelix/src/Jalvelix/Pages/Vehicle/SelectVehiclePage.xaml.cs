/*
 * Code-behind for a vehicle picker page. The constructor loads the XAML and binds a
 * SelectVehiclePageViewModel built from the page's Navigation, the IVehicleAgent in
 * ServiceContainer and the caller's parent view model. A tapped list item is passed to that view
 * model.
 */
using Jalvelix.ViewModels;
using Jalvelix.Models;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Xamarin.Forms;

namespace Jalvelix.Pages
{
    public partial class SelectVehiclePage : ContentPage
    {
        public SelectVehiclePage(ISelectableVehicleViewModel parentViewModel)
        {
            InitializeComponent();

            // This assignment comes after InitializeComponent, so the XAML bindings already exist
            // when the view model arrives.
            BindingContext = new SelectVehiclePageViewModel(Navigation, ServiceContainer.Resolve<IVehicleAgent>(), parentViewModel);
        }

        private async void VehiclesListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Both casts assume the page's own view model and a VehicleItem row; a different item
            // type throws InvalidCastException.
            await ((SelectVehiclePageViewModel)BindingContext).SelectVehicleAsync((VehicleItem)e.Item);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
