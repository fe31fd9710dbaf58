using Jalvelix.Library;
using Jalvelix.Library.Database;
using Jalvelix.Library.Bases;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Jalvelix.Library.InAppBilling;

using Jalvelix.Utilities;

namespace Jalvelix.Pages
{
    public partial class AppWalkThru : ContentPage
    {
        public AppWalkThru(bool isSetMainPage)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
	}
}
