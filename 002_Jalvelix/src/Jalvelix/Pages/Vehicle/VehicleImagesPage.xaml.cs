/*
 * Code-behind for a vehicle image list page. The constructor loads the XAML and binds a
 * VehicleImagePageViewModel built from the resolved IVehicleAgent and the given vehicle. The list
 * event handlers return without acting, so taps and selections reach only the bindings.
 */
using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;
using Jalvelix.ViewModels;
using Jalvelix.Pages.Vehicle;

using FormsToolkit;

using Jalvelix.Services;
using Jalvelix.Utilities;

namespace Jalvelix.Pages.Vehicle
{
	public partial class VehicleImagesPage : ContentPage
	{
		public VehicleImagesPage(VehicleItem vehicle)
		{
			InitializeComponent();

			// Unlike the other vehicle pages, this view model is not given the page's Navigation.
			BindingContext = new VehicleImagePageViewModel(ServiceContainer.Resolve<IVehicleAgent>(), vehicle);
		}

		void FeedListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
		}

		void Vetlist_ItemTapped(object sender, ItemTappedEventArgs e)
		{
		}

        protected override void OnAppearing()
        {
             base.OnAppearing();
        }
    }
}
