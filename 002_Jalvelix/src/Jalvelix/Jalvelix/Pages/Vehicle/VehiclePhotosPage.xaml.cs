using Jalvelix.Contracts;
using Jalvelix.Models;
using Jalvelix.Library.ViewModels;
using Xamarin.Forms;
using Jalvelix.ViewModels;
using Jalvelix.Pages.Vehicle;
using Plugin.Media;
using Jalvelix.Library.Contracts;
using Jalvelix.Library.Utilities;

using Jalvelix.Library.Bases;
using Jalvelix.Utilities;

namespace Jalvelix.Pages
{
	public partial class VehiclePhotosPage : ContentPage
	{
        public VehiclePhotosPage(VehicleItem vehicle)
		{
			InitializeComponent();
	    }
	}
}
