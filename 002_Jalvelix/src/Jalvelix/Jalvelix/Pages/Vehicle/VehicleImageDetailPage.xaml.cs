using Jalvelix.Contracts;
using Jalvelix.ViewModels;
using Jalvelix.Models;
using Jalvelix.Library.Contracts;
using Jalvelix.Library.Utilities;
using Jalvelix.Pages.Vehicle;
using Jalvelix.Library.ViewModels;
using Microsoft.EntityFrameworkCore.Internal;
using Jalvelix.Library.Bases;
using Xamarin.Forms;


namespace Jalvelix.Pages
{
	public partial class VehicleImageDetailPage : ContentPage
	{
        public VehicleImageDetailPage(VehicleImageItem vehicleImage)
		{
			InitializeComponent();

            BindingContext = new
            {
                vehicleImage = vehicleImage,
            };

            LoadMetaData();
	    }

        async void LoadMetaData()
        { 
        }
	}
}
