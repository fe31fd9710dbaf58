/*
 * Another add or edit shop page, bound to an AddShopViewModel built only from the edit flag and
 * the shop, with no navigation or agents passed in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FormsToolkit;

using Ac = Jalvelix.Utilities.AppConfigurationKeys;
using MessageKeys = Jalvelix.Utilities.MessageKeys;


using Jalvelix.ViewModels;
using Jalvelix.Models;

namespace Jalvelix.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddShopPage2 : ContentPage
    {
        public AddShopPage2(bool isEditMode, ShopItem shop = null)
        {
            InitializeComponent();

            this.BindingContext = new AddShopViewModel(isEditMode, shop);
        }
    }
}
