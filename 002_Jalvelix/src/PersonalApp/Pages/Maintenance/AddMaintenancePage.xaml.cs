/*
 * Add-or-edit form for a maintenance record. The constructor wires four buttons and fills the
 * pickers, dates and entries from an existing record or with defaults. Only then does it create
 * the view model from the navigation object, three resolved agents, the edit flag and the record.
 * The register buttons push the shop and vehicle forms in add mode, while the description and
 * documents buttons push pages that share this page's view model. OnAppearing locks shop and
 * vehicle choice in edit mode.
 */
using System;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class AddMaintenancePage : ContentPage
    {
        bool IsEditMode;

        public AddMaintenancePage(bool isEditMode, MaintenanceItem maintenance = null)
        {
            InitializeComponent();

            IsEditMode = isEditMode;

            RegisterShopButton.Clicked += ShopButton_Clicked;

            RegisterVehicleButton.Clicked += VehicleButton_Clicked;

            DescriptionButton.Clicked += DescriptionButton_Clicked;

            DocumentsButton.Clicked += DocumentsButton_Clicked;

            if (maintenance != null)
            {
                // Index 0 is set first and then replaced by the record's shop name and vehicle
                // through SelectedItem.
                ShopPicker.SelectedIndex = 0;

                VehiclePicker.SelectedIndex = 0;

                ShopPicker.SelectedItem = maintenance.ShopName;
                VehiclePicker.SelectedItem = maintenance.Vehicle;
                MilageEntry.Text = maintenance.Milage.ToString();
                // A record with no scheduled date shows the current date and time instead; the oil
                // date below falls back the same way.
                ScheduledForServiceDate.Date = maintenance.ScheduledForServiceDate ?? DateTime.Now;
                ServiceDate.Date = maintenance.ServiceDate;
                ServiceEntry.Text = maintenance.Service;
                OilKmEntry.Text = maintenance.OilKm.ToString();
                OilDateEntry.Date = maintenance.OilDate ?? DateTime.Now;
                Price.Text = maintenance.Price.ToString();
            }
            else
            {
                // A new record starts at the first shop and first vehicle, with all three dates
                // set to now.
                ShopPicker.SelectedIndex = 0;

                VehiclePicker.SelectedIndex = 0;

                ScheduledForServiceDate.Date = DateTime.Now;
                ServiceDate.Date = DateTime.Now;
                OilDateEntry.Date = DateTime.Now;
            }

            BindingContext = new AddMaintenancePageViewModel(Navigation, ServiceContainer.Resolve<IMaintenanceAgent>(), ServiceContainer.Resolve<IVehicleAgent>(), ServiceContainer.Resolve<IShopAgent>(), isEditMode, maintenance);
        }

        protected override void OnAppearing()
        {
            // For an existing record, shop and vehicle are fixed: both pickers are disabled and
            // both register buttons are hidden and disabled. Add mode turns them all back on.
            if (IsEditMode)
            {
                ShopPicker.IsEnabled = false;
                RegisterShopButton.Opacity = 0;
                RegisterShopButton.IsEnabled = false;
                VehiclePicker.IsEnabled = false;
                RegisterVehicleButton.Opacity = 0;
                RegisterVehicleButton.IsEnabled = false;
            }
            else
            {
                ShopPicker.IsEnabled = true;
                RegisterShopButton.Opacity = 1;
                RegisterShopButton.IsEnabled = true;
                VehiclePicker.IsEnabled = true;
                RegisterVehicleButton.Opacity = 1;
                RegisterVehicleButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// The shop and vehicle forms open in add mode on the same navigation stack as this page.
        /// </summary>
        private async void ShopButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AddShopPage(false));
        }

        private async void VehicleButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AddVehiclePage(false));
        }

        /// <summary>
        /// DescriptionPage and DocumentsPage receive this page's own view model instance, so their
        /// changes land on the object this form is bound to. DocumentsPage also gets the edit flag.
        /// </summary>
        private async void DescriptionButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DescriptionPage((AddMaintenancePageViewModel)BindingContext));
        }

        private async void DocumentsButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DocumentsPage(IsEditMode, (AddMaintenancePageViewModel)BindingContext));
        }
    }
}
