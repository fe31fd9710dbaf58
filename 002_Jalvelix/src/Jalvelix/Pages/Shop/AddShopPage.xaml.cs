/*
 * Add or edit page for a shop, bound to an AddShopPageViewModel built with this page's Navigation,
 * the shop agent, the edit flag and the shop, which is null when adding.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FormsToolkit;

using MessageKeys = Jalvelix.Utilities.MessageKeys;


using Jalvelix.ViewModels;
using Jalvelix.Models;
using Jalvelix.IContracts;
using Jalvelix.Services;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddShopPage : ContentPage
    {
        public AddShopPage(bool isEditMode, ShopItem shop = null)
        {
            InitializeComponent();

            // SoundPlayer is set by the object initializer after the view model's constructor has
            // run.
            this.BindingContext = new AddShopPageViewModel(Navigation, ServiceContainer.Resolve<IShopAgent>(), isEditMode, shop) { SoundPlayer = DependencyService.Get<IiOSSound>() };
        }
    }
}
