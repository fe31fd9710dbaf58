/*
 * Backs a page that either adds a new emergency contact or edits an existing one, then returns to
 * the previous page. The constructor chooses the mode. In edit mode it wraps the given contact's
 * EmergencyContact in a new EmergencyContactItem and shows the edit header; otherwise it starts
 * from an empty item with the add header. SaveCommand sends the wrapped contact to the agent's
 * update or add call, depending on that mode.
 */
using System.Windows.Input;
using Jalvelix.EF.Models;
using Jalvelix.Helpers;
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
        public IiOSSound SoundPlayer { get => _SoundPlayer; set { _SoundPlayer = value; } }

        bool isEditMode;
        public bool IsEditMode
            {
                get => isEditMode; set { isEditMode = value; }
        }
        public EmergencyContactItem Contact
            {
            get => _Contact; set { _Contact = value; OnPropertyChanged(); }
            }
        public string PageHeaderInfo
            {
            get => _PageHeaderInfo; set { _PageHeaderInfo = value; OnPropertyChanged(); }
            }
        public AddEmergencyViewModel(INavigation Navigation, IEmergencyContactAgent EmergencyContactAgent, bool isEditMode, EmergencyContactItem contact = null)
            {
            _Navigation = Navigation;
            _EmergencyContactAgent = EmergencyContactAgent;
            IsEditMode = isEditMode;
            // In edit mode `contact` must not be null, because its EmergencyContact is read here
            // even though the parameter defaults to null.
            Contact = isEditMode ? new EmergencyContactItem(contact.EmergencyContact) : new EmergencyContactItem();
            PageHeaderInfo = isEditMode ? Resources.AppResources.EditContact : Resources.AppResources.AddContact;
            SaveCommand = new Command(ExecuteSaveCommand);
            }

        ICommand saveCommand;
        public ICommand SaveCommand { get; }

        async void ExecuteSaveCommand()
            {
            var contact = _Contact.EmergencyContact;

            if (isEditMode)
                await _EmergencyContactAgent.UpdateEmergencyContact(contact);
            else
                await _EmergencyContactAgent.AddEmergencyContact(contact);

            // The page is popped only after the agent's add or update call has finished.
            await _Navigation.PopAsync();
            }
    }
}
