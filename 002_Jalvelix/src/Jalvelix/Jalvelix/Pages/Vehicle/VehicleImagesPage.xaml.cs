using Jalvelix.Contracts;
using Jalvelix.Models;
using Jalvelix.Library.ViewModels;
using Xamarin.Forms;
using Jalvelix.ViewModels;
using Jalvelix.Pages.Vehicle;

using FormsToolkit;
using Jalvelix.Library.Contracts;
using Jalvelix.Library.Utilities;

using Jalvelix.Library.Bases;
using Jalvelix.Utilities;

namespace Jalvelix.Pages.Vehicle
{
	public partial class VehicleImagesPage : ContentPage
	{
		public VehicleImagesPage(VehicleItem vehicle)
		{
			InitializeComponent();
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
