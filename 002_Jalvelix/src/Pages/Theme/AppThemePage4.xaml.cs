using Jalvelix.Models;
using Xamarin.Forms;
using Jalvelix.ViewModels;

using Jalvelix.Utilities;
using Jalvelix.IContracts;
using Jalvelix.Services;

namespace Jalvelix.Pages.Theme
{
	public partial class AppThemePage4 : ContentPage
	{
        /// <summary>
        /// SoundPlayer is null whenever no platform implementation of IiOSSound is registered with
        /// DependencyService.
        /// </summary>
        public AppThemePage4()
		{
			// Builds the XAML elements first, so the binding context set next flows down to them.
			InitializeComponent();

			// The purchase agent comes with the in-app purchases (ServiceContainer.Resolve<IPurchaseAgent>()); the view model only keeps it.
			BindingContext = new ThemeViewModel(ServiceContainer.Resolve<IThemeAgent>(), ServiceContainer.Resolve<IPurchaseAgent>(), Navigation)
			{
				SoundPlayer = DependencyService.Get<IiOSSound>()
			};
		}

        protected override void OnAppearing()
        {
        }

        void Vetlist_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }
    }
}
