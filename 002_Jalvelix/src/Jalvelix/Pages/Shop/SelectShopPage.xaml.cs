/*
 * Shop picker opened from a form. Its view model gets this page's navigation, the shop agent and
 * the parent view model, which lets a chosen shop reach the caller.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FormsToolkit;

using MessageKeys = Jalvelix.Utilities.MessageKeys;


using Jalvelix.ViewModels;
using Jalvelix.Models;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Jalvelix.Enums;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectShopPage : ContentPage
    {
        public SelectShopPage(ISelectableShopViewModel parentViewModel)
        {
            InitializeComponent();

            this.BindingContext = new SelectShopPageViewModel(Navigation, ServiceContainer.Resolve<IShopAgent>(), parentViewModel);
        }

        /// <summary>
        /// The tapped row runs its own Command with itself as the parameter, and the cast requires
        /// every list item to be a ShopItem.
        /// </summary>
        private void VehiclesListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ShopItem)e.Item).Command.Execute(e.Item);
        }

        protected override void OnAppearing()
        {
            var viewModel = (SelectShopPageViewModel)this.BindingContext;
            // The refresh runs on every appearance, so the list is reloaded each time the picker
            // is shown.
            viewModel.DoRefresh();
            base.OnAppearing();
        }
    }
}
