using Jalvelix.DataModels;
using Jalvelix.Models;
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

            _isEditMode = isEditMode;

            if (insuranceCompany != null)
            {
                Title.Text = AppResources.EditCompany;
                AddButton.Text = AppResources.Edit;
                CompanyEntry.Text = insuranceCompany.CompanyName;
                PhoneEntry.Text = insuranceCompany.Phone;
                EmailEntry.Text = insuranceCompany.Email;
                UrlEntry.Text = insuranceCompany.Url;
                NoteEntry.Text = insuranceCompany.Note;
            }
            else
            {
                Title.Text = AppResources.AddNewCompany;
                AddButton.Text = AppResources.Add;
            }
        }
    }
}
