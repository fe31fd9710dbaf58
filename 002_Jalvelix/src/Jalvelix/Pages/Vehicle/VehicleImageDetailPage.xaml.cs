/*
 * Code-behind for a page that shows one vehicle image. It binds a VehicleImageDetailPageViewModel
 * built from Navigation, the resolved IVehicleAgent and the given image, then starts LoadMetaData.
 */
using Jalvelix.IContracts;
using Jalvelix.ViewModels;
using Jalvelix.Models;
using Jalvelix.Pages.Vehicle;
using Jalvelix.Services;
using Xamarin.Forms;


namespace Jalvelix.Pages
{
	public partial class VehicleImageDetailPage : ContentPage
	{
        public VehicleImageDetailPage(VehicleImageItem vehicleImage)
		{
			InitializeComponent();

            BindingContext = new VehicleImageDetailPageViewModel(Navigation, ServiceContainer.Resolve<IVehicleAgent>(), vehicleImage);

            // LoadMetaData is async void, so the constructor does not wait for it to finish.
            LoadMetaData();
	    }

        async void LoadMetaData()
        { 
        }
	}
}
