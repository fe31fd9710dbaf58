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

            NoButton.Clicked += OnButtonClicked;
        }

        private async void OnButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
