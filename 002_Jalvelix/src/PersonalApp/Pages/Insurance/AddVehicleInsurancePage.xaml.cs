using System;
using Jalvelix.DataModels;
using Jalvelix.Models;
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

            _isEditMode = isEditMode;

            VehicleListPicker.ItemSelected += (sender, args) =>
            {
                var selectedVehicle = VehicleListPicker.SelectedItem as VehicleItem;
                if (selectedVehicle != null)
                {
                    UniqueIdNumber.Text = selectedVehicle.RegistrationNumberPlate;

                    YearOfModel.Text = $"{AppResources.YearOfModel}{Environment.NewLine}{selectedVehicle.YearOfManufacture}";
                }
                else
                {
                    UniqueIdNumber.Text = "";

                    YearOfModel.Text = $"{AppResources.YearOfModel}{Environment.NewLine}";
                }
            };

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
                CompanyEntry.Text = vehicle.CompanyName;
                CustomerNumberEntry.Text = vehicle.CustomerNumber;
                ContractNumberEntry.Text = vehicle.ContractNumber;
                NoteEntry.Text = vehicle.Note;
            }
        }

        protected override void OnAppearing()
        {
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
