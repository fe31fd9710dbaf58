using System.Windows.Input;
using Jalvelix.EF.Models;
using Jalvelix.Helpers;
using Jalvelix.Interfaces;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.ViewModels;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
   public class AddEmergencyViewModel : ViewModelBase
    {
        INavigation _Navigation;
        IEmergencyContactAgent _EmergencyContactAgent;
        EmergencyContactItem _Contact;
        string _PageHeaderInfo;

        IiOSSound _SoundPlayer;
        public IiOSSound SoundPlayer { set { } }

        bool isEditMode;
        public bool IsEditMode
            {
                set{ }
        }
        public EmergencyContactItem Contact
            {
            set{ }
            }
        public string PageHeaderInfo
            {
            set{ }
            }
        public AddEmergencyViewModel(INavigation Navigation, IEmergencyContactAgent EmergencyContactAgent, bool isEditMode, EmergencyContactItem contact = null)
            {
            }

        ICommand saveCommand;
        public ICommand SaveCommand { get; }

        async void ExecuteSaveCommand()
            {
            }
    }
}
