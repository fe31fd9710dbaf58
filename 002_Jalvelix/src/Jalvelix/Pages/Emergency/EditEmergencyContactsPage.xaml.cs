using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    /// <summary>
    /// Adds an emergency contact, or edits the one it is given.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEmergencyContactsPage : ContentPage
    {
        public EditEmergencyContactsPage(EmergencyContactItem contact = null)
        {
            InitializeComponent();

            BindingContext = new AddEmergencyViewModel(Navigation, ServiceContainer.Resolve<IEmergencyContactAgent>(), contact != null, contact);
        }
    }
}
