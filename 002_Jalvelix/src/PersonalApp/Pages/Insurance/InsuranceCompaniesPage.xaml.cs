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

    public partial class InsuranceCompaniesPage : ContentPage
    {
        public InsuranceCompaniesPage()
        {
            InitializeComponent();
        }

        void FeedListView_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            InsuranceList.SelectedItem = null;
        }

        async void Vetlist_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var insuranceCompany = e.Item as InsuranceCompanyItem;
            if (insuranceCompany == null)
            {
                return;
            }

            await Navigation.PushModalAsync(new AddInsuranceCompanyPage(true, insuranceCompany));

            InsuranceList.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            InsuranceList.SelectedItem = null;
        }
    }
}
