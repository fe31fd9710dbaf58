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

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class VehicleInsurancePage : ContentPage
    {
        public VehicleInsurancePage()
        {
            InitializeComponent();
        }

        void FeedListView_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            VehicleList.SelectedItem = null;
        }

        async void Vetlist_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var vehicle = e.Item as VehicleInsuranceItem;
            if (vehicle == null)
            {
                return;
            }

            await Navigation.PushModalAsync(new AddVehicleInsurancePage(true, vehicle));

            VehicleList.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            VehicleList.SelectedItem = null;
        }
    }
}
