using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;
using Jalvelix.ViewModels;
using Jalvelix.Pages.Vehicle;
using Plugin.Media;

using Jalvelix.Services;
using Jalvelix.Utilities;

namespace Jalvelix.Pages
{
	public partial class VehiclePhotosPage : ContentPage
	{
        public VehiclePhotosPage(VehicleItem vehicle)
		{
			InitializeComponent();

            BindingContext = new VehiclePhotosPageViewModel(ServiceContainer.Resolve<IVehicleAgent>(), ServiceContainer.Resolve<IMediaAgent>(), vehicle, Navigation);
	    }

        /// <summary>
        /// The vehicle's photos of the year selected, each time the page shows.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var viewModel = (VehiclePhotosPageViewModel)BindingContext;
            await viewModel.LoadMedia(viewModel.Vehicle);
        }
	}
}
