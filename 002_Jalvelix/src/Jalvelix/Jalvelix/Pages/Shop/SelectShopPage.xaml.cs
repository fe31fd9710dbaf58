using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FormsToolkit;

using Ac = Jalvelix.Utilities.AppConfigurationKeys;
using MessageKeys = Jalvelix.Utilities.MessageKeys;


using Jalvelix.ViewModels;
using Jalvelix.Models;
using Jalvelix.Services.Contracts;
using Jalvelix.IContracts;
using Jalvelix.Services.Utilities;
using Jalvelix.Enums;
using Jalvelix.Resx;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectShopPage : ContentPage
    {
        public SelectShopPage(ISelectableShopViewModel parentViewModel)
        {
            InitializeComponent();

            this.BindingContext = new SelectShopViewModel(parentViewModel);
        }

        private void VehiclesListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            this.Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {
            var viewModel = (SelectShopViewModel)this.BindingContext;
            viewModel.RefreshCommand.Execute(null);
            base.OnAppearing();
        }
    }
}
