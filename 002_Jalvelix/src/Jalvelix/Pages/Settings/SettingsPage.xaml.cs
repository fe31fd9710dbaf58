/*
 * Settings page whose view model is rebuilt on every appearance, with the preference and shop
 * agents resolved anew. The three list tap handlers behave the same way: a tapped SettingsItem
 * opens TermsOfUsePage, then the list selection is cleared.
 */
using System;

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
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            this.InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Because this runs in OnAppearing and not the constructor, the bindings stay empty
            // until the first appearance, and state from an earlier visit is discarded each time.
            this.BindingContext = new SettingsPageViewModel(ServiceContainer.Resolve<IPreferenceAgent>(), ServiceContainer.Resolve<IShopAgent>(), Navigation);
        }

        private async void OverviewListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The as cast gives null for other item types, which skips navigation but still
            // reaches the deselect step below.
            var itemTapped = (e.Item as SettingsItem);
            if (itemTapped != null)
            {
                var page = new TermsOfUsePage();
                await this.Navigation.PushAsync(page);
            }

            var listView = sender as ListView;
            // Clearing runs after PushAsync has been awaited, so the row is unselected when the
            // user comes back.
            listView.SelectedItem = null; //deselect the item that was clicked
        }

        private async void VehiclesListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var itemTapped = (e.Item as SettingsItem);
            if (itemTapped != null)
            {
                var page = new TermsOfUsePage();
                await this.Navigation.PushAsync(page);
            }

            var listView = sender as ListView;
            listView.SelectedItem = null; //deselect the item that was clicked
        }

        private async void SupportSectionListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var itemTapped = (e.Item as SettingsItem);
            if (itemTapped != null)
            {
                var page = new TermsOfUsePage();
                await this.Navigation.PushAsync(page);
            }

            var listView = sender as ListView;
            listView.SelectedItem = null; //deselect the item that was clicked
        }
    }
}
