/*
 * Code-behind for the walkthrough page. It binds a WalkthruViewModel built from the resolved
 * IPreferenceAgent, the page's Navigation and the isSetMainPage flag, and gives that view model a
 * sound player from DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using Jalvelix.Utilities;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Jalvelix.ViewModels;

namespace Jalvelix.Pages
{
    public partial class AppWalkThru : ContentPage
    {
        public AppWalkThru(bool isSetMainPage)
        {
            InitializeComponent();

            // isSetMainPage goes to the view model unchanged. The page itself only stores the view
            // model.
            BindingContext = new WalkthruViewModel(ServiceContainer.Resolve<IPreferenceAgent>(), Navigation, isSetMainPage)
            {
                SoundPlayer = DependencyService.Get<IiOSSound>()
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
	}
}
