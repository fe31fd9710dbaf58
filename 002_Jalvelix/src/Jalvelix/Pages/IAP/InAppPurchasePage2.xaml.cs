/*
 * Lists in-app purchase items bound to InAppPurchaseViewModel, which is built from the resolved
 * purchase agent. Selecting an item runs the view model's DescriptionCommand with that item.
 */
using System;
using System.Linq;
using System.Net.Http;
using Plugin.InAppBilling;
using Jalvelix.Controls;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InAppPurchasePage2 : ContentPage
    {
        public InAppPurchasePage2()
        {
            InitializeComponent();
            BindingContext = new InAppPurchaseViewModel(ServiceContainer.Resolve<IPurchaseAgent>(), Navigation);
        }
        void IAPListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = e.SelectedItem;

            if (selectedItem is null)
                return;

            ((InAppPurchaseViewModel)BindingContext).DescriptionCommand.Execute(selectedItem);

            // Clearing the selection lets the same item be chosen again; the clear raises
            // ItemSelected with a null item, which the guard above returns on.
            nativeListView.SelectedItem = null;
        }

        async void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;
        }
    }
}
