/*
 * Add-or-edit form for an insurance company. Saving is left to a view model that gets the
 * navigation object, the resolved IInsuranceCompanyAgent, the edit flag and the optional company.
 * The constructor only sets the heading and button text and fills the entries.
 */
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

    public partial class AddInsuranceCompanyPage : ContentPage
    {
        bool _isEditMode;

        public AddInsuranceCompanyPage(bool isEditMode, InsuranceCompanyItem insuranceCompany = null)
        {
            InitializeComponent();
            BindingContext = new AddInsuranceCompanyPageViewModel(Navigation, ServiceContainer.Resolve<IInsuranceCompanyAgent>(), isEditMode, insuranceCompany);

            _isEditMode = isEditMode;

            // The labels chosen here depend on whether a company was passed, not on isEditMode. A
            // passed company also prefills all five entries from its fields.
            if (insuranceCompany != null)
            {
                Title.Text = AppResources.EditInsuranceCompany;
                AddButton.Text = AppResources.Edit;
                CompanyEntry.Text = insuranceCompany.Name;
                PhoneEntry.Text = insuranceCompany.Phone;
                EmailEntry.Text = insuranceCompany.Email;
                UrlEntry.Text = insuranceCompany.Url;
                NoteEntry.Text = insuranceCompany.Note;
            }
            else
            {
                Title.Text = AppResources.AddInsuranceCompany;
                AddButton.Text = AppResources.Save;
            }
        }
    }
}
