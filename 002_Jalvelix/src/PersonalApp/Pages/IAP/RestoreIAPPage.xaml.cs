using Syncfusion.SfChart.XForms;
using Syncfusion.XForms.Buttons;
using System;
using Jalvelix.Services;
using Jalvelix.Views;
using Jalvelix.ViewModels;
using Microsoft.EntityFrameworkCore;
using Jalvelix.DataModels;
using Jalvelix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvelix.Utility;
using Plugin.InAppBilling;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestoreIAPPage : ContentPage
    {
        public RestoreIAPPage()
        {
            InitializeComponent();

            NoButton.Clicked += OnButtonClicked;

            YesButton.Clicked += async (sender, args) =>
            {
                Device.BeginInvokeOnMainThread(() => { ViewModelPage.PageIsBusy(true); });

                if (CrossInAppBilling.IsSupported)
                {
                    await AppSession.RestorePreviousPurchases();
                }
                else
                {
                    //InAppBilling is not available on this device
                }

                Device.BeginInvokeOnMainThread(() => { ViewModelPage.PageIsBusy(false); });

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
