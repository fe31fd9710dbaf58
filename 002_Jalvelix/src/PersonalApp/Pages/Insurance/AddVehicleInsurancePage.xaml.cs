/*
 * Add-or-edit form for a vehicle insurance record. Saving is left to a view model built from the
 * navigation object, three resolved agents, the edit flag, the optional record and a platform
 * sound player. Picking a vehicle fills its plate and year labels, and picking a company copies
 * that company's contact details into the entries. An existing record prefills company, customer
 * number, policy number and notes. OnAppearing loads both picker lists through the view model,
 * then locks or unlocks the pickers according to edit mode.
 */
using System;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Resources;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class AddVehicleInsurancePage : ContentPage
    {
        bool _isEditMode;

        public AddVehicleInsurancePage(bool isEditMode, VehicleInsuranceItem vehicle = null)
        {
            InitializeComponent();
            BindingContext = new AddVehicleInsurancePageViewModel(Navigation, ServiceContainer.Resolve<IVehicleInsuranceAgent>(), ServiceContainer.Resolve<IVehicleAgent>(), ServiceContainer.Resolve<IInsuranceCompanyAgent>(), isEditMode, vehicle)
            {
                SoundPlayer = DependencyService.Get<IiOSSound>()
            };

            _isEditMode = isEditMode;

            // Clearing the vehicle selection empties the plate label. It leaves only the Year
            // heading and a line break on the year label.
            VehicleListPicker.ItemSelected += (sender, args) =>
            {
                var selectedVehicle = VehicleListPicker.SelectedItem as VehicleItem;
                if (selectedVehicle != null)
                {
                    UniqueIdNumber.Text = selectedVehicle.LicensePlate;

                    YearOfModel.Text = $"{AppResources.Year}{Environment.NewLine}{selectedVehicle.Year}";
                }
                else
                {
                    UniqueIdNumber.Text = "";

                    YearOfModel.Text = $"{AppResources.Year}{Environment.NewLine}";
                }
            };

            // Selecting a company overwrites phone, email, URL and note, so a note loaded from the
            // record below is replaced. A null selection blanks all four entries.
            InsuranceCompanyListPicker.ItemSelected += (sender, args) =>
            {
                var selectedInsuranceCompany = InsuranceCompanyListPicker.SelectedItem as InsuranceCompanyItem;

                if (selectedInsuranceCompany != null)
                {
                    PhoneEntry.Text = selectedInsuranceCompany.Phone;
                    EmailEntry.Text = selectedInsuranceCompany.Email;
                    UrlEntry.Text = selectedInsuranceCompany.Url;
                    NoteEntry.Text = selectedInsuranceCompany.Note;
                }
                else
                {
                    PhoneEntry.Text = "";
                    EmailEntry.Text = "";
                    UrlEntry.Text = "";
                    NoteEntry.Text = "";
                }
            };

            if (vehicle != null)
            {
                CompanyEntry.Text = vehicle.InsuranceCompanyName;
                CustomerNumberEntry.Text = vehicle.CustomerNumber;
                ContractNumberEntry.Text = vehicle.PolicyNumber;
                NoteEntry.Text = vehicle.Notes;
            }
        }

        protected override async void OnAppearing()
        {
            // The lists load before the controls are toggled. Because this runs on every
            // appearance, the lists are reloaded each time the user returns to this page.
            await ((AddVehicleInsurancePageViewModel)BindingContext).LoadVehiclesAndInsuranceCompaniesAsync();

            // In edit mode the vehicle and company cannot change, and their register buttons are
            // hidden and disabled, while the contact entries become editable. Add mode does the
            // reverse: those entries are read-only and get their text from the company picker.
            if (_isEditMode)
            {
                VehicleListPicker.IsEnabled = false;
                RegisterVehicleButton.Opacity = 0;
                RegisterVehicleButton.IsEnabled = false;

                InsuranceCompanyListPicker.IsEnabled = false;
                RegisterInsuranceCompanyButton.Opacity = 0;
                RegisterInsuranceCompanyButton.IsEnabled = false;

                PhoneEntry.IsReadOnly = false;
                EmailEntry.IsReadOnly = false;
                UrlEntry.IsReadOnly = false;
                NoteEntry.IsReadOnly = false;
            }
            else
            {
                VehicleListPicker.IsEnabled = true;
                RegisterVehicleButton.Opacity = 1;
                RegisterVehicleButton.IsEnabled = true;

                InsuranceCompanyListPicker.IsEnabled = true;
                RegisterInsuranceCompanyButton.Opacity = 1;
                RegisterInsuranceCompanyButton.IsEnabled = true;

                PhoneEntry.IsReadOnly = true;
                EmailEntry.IsReadOnly = true;
                UrlEntry.IsReadOnly = true;
                NoteEntry.IsReadOnly = true;
            }
        }
    }
}
