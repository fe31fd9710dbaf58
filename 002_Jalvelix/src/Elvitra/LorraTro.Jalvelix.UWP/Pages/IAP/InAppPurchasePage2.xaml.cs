using System;
using System.Linq;
using System.Net.Http;
using Plugin.InAppBilling;
using Jalvelix.Controls;
using Jalvelix.Data;
using Jalvelix.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InAppPurchasePage2 : ContentPage
    {
        public InAppPurchasePage2()
        {
            InitializeComponent();

        }
        void IAPListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = e.SelectedItem;

            if (selectedItem is null)
                return;

            EarlyBirdSpecial = "Closed until further notice!!!";

            Listelement = selectedItem as InAppBillingProduct;

                switch (Listelement.IndexNumber)
            {
                case 0:
                      Promo12.IsVisible = true;
                    EarlyBird.Text = "12% OFF + 3 months of Coconut Piña Colada for ";

                    Promo25.IsVisible = false;
                    Promo25PlusGasCard.IsVisible = false;


                    break;

                case 1:
                    Promo12.IsVisible = false;

                    EarlyBird.Text = "Save at least $25 off + 3 months of Coconut Piña Colada for ";
                    if (_search)
                    { EarlyBird.Text = EarlyBird.Text + "the price of your least expensive first subscription payment"; }
                    else
                    {EarlyBird.Text = EarlyBird.Text + "the price of your most expensive first month payment";
                    }
                    Promo25.IsVisible = true;
                    Promo25PlusGasCard.IsVisible = false;
                    break;

                default:
                    Promo12.IsVisible = false;
                    EarlyBird.Text = "Save at least $25 off +10% off your first 5 gas purchases for the first month ";

                    Promo25.IsVisible = false;
                    Promo25PlusGasCard.IsVisible = true;
                    break;
            }

            nativeListView.SelectedItem = null;
        }

        async void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;

            Teaspoon.Source = "fingerPrint.png";

            if (sender is null || !(((EntryListView)sender).BindingContext is AppServiceItems))

            { return; }

            var item = (AppServiceItems)((EntryListView)sender).BindingContext;

            if (item != null)
            {

                int index = item.IndexNumber;

                var Entries = Mode.SelectMode("IAP-PageData");

                ((EntryListView)sender).SelectedItem = null;
                InAppBillingProduct appBillingProduct;
                if (index < 0 || index == 3)
                {
                    appBillingProduct = Items.Where(t => t.InAppService == AppServiceItems.AppSip).First();

                }
                else
                {
                    appBillingProduct = Items.Where(t => t.InAppService == item).First();
                }



                Listelement = appBillingProduct;

                if (Listelement != null )        
                    {

                    EarlyBirdSpecial = "Closed until further notice!!!";

                    switch (Listelement.IndexNumber)
                {
                    case 0:
                            Promo12.IsVisible = true;
                            EarlyBird.Text = "12% OFF + 3 months of Coconut Piña Colada for ";

                            Promo25.IsVisible = false;
                        Promo25PlusGasCard.IsVisible = false;


                        break;

                    case 1:
                        Promo12.IsVisible = false;

                            EarlyBird.Text = "Save at least $25 off + 3 months of Coconut Piña Colada for ";
                            if (_search)
                            { EarlyBird.Text = EarlyBird.Text + "the price of your least expensive first subscription payment"; }
                            else
                            {
                                EarlyBird.Text = EarlyBird.Text + "the price of your first month payment";
                            }
                            Promo25.IsVisible = true;
                        Promo25PlusGasCard.IsVisible = false;
                        break;

                    default:
                            Promo12.IsVisible = false;
                         EarlyBird.Text = "Save at least $25 off +10% off your first 5 gas purchases for the first month ";

                            Promo25.IsVisible = false;
                        Promo25PlusGasCard.IsVisible = true;
                            break;
                }
                    }
            

            if (_search)
                    if (_newItem){

                    Subscribe();

                } else
                {

                    bool answer = await DisplayAlert("Who's fingerprint?", "Your fingerprint will be used to store your receipt", "It's mine", "Nonsense");
                    if (!answer) {
                        FallForMe.Text = "This may become uncomfortable!?";
                        return; }
                    NotLinkedPage NLPage = new NotLinkedPage();

                    NLPage.Click2Connect.IsVisible = true;
                    NLPage.GoBack.IsVisible = true;


                    Subscribe();
                }

            else Subscribe();

            }

        }
    }
}
