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
            // The media reload on every showing, so changes made on a pushed page appear on
            // return.
            base.OnAppearing();

            var viewModel = (VehiclePhotosPageViewModel)BindingContext;
            await viewModel.LoadMedia(viewModel.Vehicle);
        }

        /// <summary>
        /// A year chosen in the year list: the page shows its photos.
        /// </summary>
        void YearListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var viewModel = (VehiclePhotosPageViewModel)BindingContext;
            // ItemSelected also fires with null when the selection clears; the year index then
            // stays as it was.
            if (e.SelectedItem != null)
                viewModel.SelectedDateFilterIndex = viewModel.PhotoYearBag.IndexOf((Models.SegmentItem)e.SelectedItem);
        }

        /// <summary>
        /// A change of the search text: the photos of the year selected that match it.
        /// </summary>
        async void PhotoSearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            var viewModel = (VehiclePhotosPageViewModel)BindingContext;
            // Filter is set before LoadMedia, which is passed only the vehicle. Each change of
            // text starts another load.
            viewModel.Filter = e.NewTextValue;
            await viewModel.LoadMedia(viewModel.Vehicle);
        }
	}
}
