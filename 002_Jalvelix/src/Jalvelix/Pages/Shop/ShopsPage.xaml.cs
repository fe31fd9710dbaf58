/*
 * Lists shops through a ShopsPageViewModel bound at construction; each appearance reloads the
 * list, and a tap hands the tapped shop to that shop's own command.
 */
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    /// <summary>
    /// The shops: a tap on one offers to edit or delete it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopsPage : ContentPage
    {
        public ShopsPage()
        {
            InitializeComponent();

            BindingContext = new ShopsPageViewModel(ServiceContainer.Resolve<IShopAgent>(), Navigation);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs on every appearance, not just the first, so the list is reloaded
            // each time the page comes into view.
            await ((ShopsPageViewModel)BindingContext).DoRefresh();
        }

        /// <summary>
        /// The item is both the command's owner and its parameter.
        /// </summary>
        void ShopsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ShopItem)e.Item).Command.Execute(e.Item);
        }
    }
}
