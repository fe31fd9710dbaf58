/*
 * Asks whether to restore earlier in-app purchases, using a view model built on the resolved
 * IPurchaseAgent. Yes marks the page busy and restores only when CrossInAppBilling reports
 * support. It then clears the busy state and closes the modal. No closes the modal without
 * restoring anything.
 */
using Syncfusion.XForms.Buttons;
using System;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Microsoft.EntityFrameworkCore;
using Jalvelix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvelix.IContracts;
using Plugin.InAppBilling;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestoreIAPPage : ContentPage
    {
        public RestoreIAPPage()
        {
            InitializeComponent();
            BindingContext = new RestorePurchasesViewModel(ServiceContainer.Resolve<IPurchaseAgent>());

            NoButton.Clicked += OnButtonClicked;

            YesButton.Clicked += async (sender, args) =>
            {
                // The busy flag is posted to the main thread because it is a page property that
                // the UI reflects.
                Device.BeginInvokeOnMainThread(() => { IsBusy = true; });

                if (CrossInAppBilling.IsSupported)
                {
                    await ((RestorePurchasesViewModel)BindingContext).RestorePreviousPurchases();
                }
                else
                {
                    //InAppBilling is not available on this device
                }

                Device.BeginInvokeOnMainThread(() => { IsBusy = false; });

                // The modal closes in both the supported and unsupported cases, and only after any
                // restore call has completed.
                await Navigation.PopModalAsync();
            };
        }

        public void OnButtonClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        protected override void OnAppearing()
        {
            
        }
    }
}
