using Jalvelix.Contracts;
using Jalvelix.Models;
using Jalvelix.Library.ViewModels;
using Xamarin.Forms;
using Jalvelix.ViewModels;
using Jalvelix.Pages.Vehicle;
using CarouselView.FormsPlugin.Abstractions;
using Syncfusion.Licensing;

using Jalvelix.Library;
using Jalvelix.Utilities;
using Jalvelix.Library.Bases;

namespace Jalvelix.Pages.Theme
{
	public partial class AppThemePage4 : ContentPage
	{
        public AppThemePage4()
		{
			InitializeComponent();
		}

        protected override void OnAppearing()
        {
        }

        void Vetlist_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }
    }
}
