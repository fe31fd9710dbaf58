/*
 * Form page for adding or editing a scheduled service. One AddScheduledServiceViewModel serves as
 * binding context and is handed to each picker page it opens, so shop, vehicle and description
 * choices made there land in this form. Each time the page appears it reloads the shop list.
 */
using System;

using FormsToolkit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MessageKeys = Jalvelix.Utilities.MessageKeys;


using Jalvelix.ViewModels;
using Jalvelix.Models;
using Plugin.Media.Abstractions;
using Jalvelix.Controls;
using Jalvelix.Utilities;
using System.Linq.Expressions;
using Jalvelix.IContracts;
using Jalvelix.Services;

namespace Jalvelix.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddServicePage2 : ContentPage
    {
        public AddServicePage2(bool isEditMode, ScheduledServiceItem service = null)
        {
            InitializeComponent();

            // The view model gets this page, the service and shop agents resolved from
            // ServiceContainer, the edit flag and the service, which is null when adding.
            this.BindingContext = new AddScheduledServiceViewModel(this, ServiceContainer.Resolve<IServiceAgent>(), ServiceContainer.Resolve<IShopAgent>(), isEditMode, service);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var viewModel = (AddScheduledServiceViewModel)this.BindingContext;
            // This runs on every appearance, including the return from SelectShopPage, so the shop
            // list is reloaded after the picker closes.
            viewModel.RefreshShopCommand.Execute(null);
        }

        private async void ShopButton_Clicked(object sender, EventArgs e)
        {
            var viewModel = (AddScheduledServiceViewModel)this.BindingContext;
            // The picker gets this same view model instance, not a copy, so its selection is
            // visible here on return.
            var page = new SelectShopPage(viewModel);
            await this.Navigation.PushAsync(page);
        }

        private async void VehicleButton_Clicked(object sender, EventArgs e)
        {
            var viewModel = (AddScheduledServiceViewModel)this.BindingContext;
            var page = new SelectVehiclePage(viewModel);
            await this.Navigation.PushAsync(page);
        }

        private async void DescriptionButton_Clicked(object sender, EventArgs e)
        {
            var viewModel = (AddScheduledServiceViewModel)this.BindingContext;
            var page = new DescriptionPage(viewModel);
            await this.Navigation.PushAsync(page);
        }
    }
}
