/*
 * Shows a confirmation page for buying one kind of in-app product. The chosen IAPProductType goes
 * to a new view model, which becomes the binding context. The No button pops this page off the
 * navigation stack.
 */
using Syncfusion.XForms.Buttons;
using System;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Microsoft.EntityFrameworkCore;
using Jalvelix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvelix.Enums;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    

    public partial class ReadyToPurchasePage : ContentPage
    {
        private IAPProductType _iAPProductType;

        public ReadyToPurchasePage(IAPProductType iAPProductType)
        {
            InitializeComponent();

            _iAPProductType = iAPProductType;
            BindingContext = new ReadyToPurchasePageViewModel(iAPProductType);

            NoButton.Clicked += OnButtonClicked;
        }

        private async void OnButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
