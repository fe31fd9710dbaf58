/*
 * Lists insurance companies from a view model built on the resolved IInsuranceCompanyAgent,
 * reloading them each time the page appears. Tapping a company opens AddInsuranceCompanyPage in
 * edit mode for it, wrapped in a NavigationPage and pushed modally.
 */
using Syncfusion.XForms.Buttons;
using System;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Microsoft.EntityFrameworkCore;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class InsuranceCompaniesPage : ContentPage
    {
        public InsuranceCompaniesPage()
        {
            InitializeComponent();

            BindingContext = new InsuranceCompaniesPageViewModel(ServiceContainer.Resolve<IInsuranceCompanyAgent>());
        }

        /// <summary>
        /// Resetting the selection on every change keeps no row highlighted.
        /// </summary>
        void FeedListView_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            InsuranceList.SelectedItem = null;
        }

        async void Vetlist_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var insuranceCompany = e.Item as InsuranceCompanyItem;
            // Taps on anything that is not an InsuranceCompanyItem, including null, are ignored.
            if (insuranceCompany == null)
            {
                return;
            }

            await Navigation.PushModalAsync(new NavigationPage(new AddInsuranceCompanyPage(true, insuranceCompany)));

            InsuranceList.SelectedItem = null;
        }

        protected override async void OnAppearing()
        {
            // The selection is cleared before the reload, so no row stays highlighted when the
            // user comes back from the edit modal.
            InsuranceList.SelectedItem = null;

            await ((InsuranceCompaniesPageViewModel)BindingContext).LoadInsuranceCompaniesAsync();
        }
    }
}
