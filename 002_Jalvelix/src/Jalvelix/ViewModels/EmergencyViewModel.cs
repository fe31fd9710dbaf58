/*
 * Lists the emergency contacts held by the agent and offers commands to delete or dial one. The
 * constructor starts LoadContactsAsync on a pool thread. That method reads all contacts and wraps
 * each in an EmergencyContactItem. It then swaps them into ContactBag on the main thread and sets
 * BagCount and NoRecordsFound, plus a localized message when the list is empty. Deleting a contact
 * reloads the whole list from the agent.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.ViewModels;
using FormsToolkit;
using Xamarin.Forms;
using Jalvelix;
using Jalvelix.Helpers;
using Jalvelix.Models;
using Jalvelix.Services;
using Xamarin.Essentials;

namespace Jalvelix.ViewModels
{
    public class EmergencyViewModel : ViewModelBase
    {
        IEmergencyContactAgent _EmergencyContactAgent;

        ObservableRangeCollection<EmergencyContactItem> _ContactBag;  
        bool _NoRecordsFound;
        string _Message;
        string _TotalAmountCaption;
        int _SelectedDateFilterIndex;
        bool _HasVehicle;

        public string TotalAmountCaption{ get => _TotalAmountCaption; set => SetProperty(ref _TotalAmountCaption, value); }

        public bool HasVehicle{ get => _HasVehicle; set => SetProperty(ref _HasVehicle, value); }
        public bool NoRecordsFound { get => _NoRecordsFound; set => SetProperty(ref _NoRecordsFound, value); }

        public int SelectedDateFilterIndex { get => _SelectedDateFilterIndex; set => SetProperty(ref _SelectedDateFilterIndex, value); }

        public ObservableRangeCollection<EmergencyContactItem> ContactBag { get => _ContactBag; set => SetProperty(ref _ContactBag, value); }
        public string Message { get => _Message; set => SetProperty(ref _Message, value); }   

        public EmergencyViewModel(IEmergencyContactAgent EmergencyContactAgent)
            {
                _EmergencyContactAgent = EmergencyContactAgent;
                ContactBag = new ObservableRangeCollection<EmergencyContactItem>();
                DeleteCommand = new Command<EmergencyContactItem>(ExecuteDeleteCommand);
                CallCommand = new Command<EmergencyContactItem>(ExecuteCallCommand);

                // The constructor does not wait for the load, so ContactBag starts empty and fills
                // once the agent answers.
                Task.Run(LoadContactsAsync).ConfigureAwait(false);
            }

        /// <summary>
        /// The emergency contacts; the page loads them again each time it appears.
        /// </summary>
        public async Task LoadContactsAsync()
            {
                var contacts = (await _EmergencyContactAgent.GetEmergencyContacts()).Select(c => new EmergencyContactItem(c)).ToList();

                // The swap is queued to the main thread because the load may run on a pool thread.
                // The lines below can therefore run before the bag actually changes.
                Device.BeginInvokeOnMainThread(() => ContactBag.ReplaceRange(contacts));

                // For example, three contacts give BagCount 3 and NoRecordsFound false, and
                // Message is left untouched.
                BagCount = contacts.Count;
                NoRecordsFound = BagCount == 0;

                // Message is set only for an empty list. A later non-empty load leaves its
                // previous text in place.
                if (NoRecordsFound)
                    Message = ResxLocalizationService.GetStringResource("NoRecordsFound");
            }

        ICommand deleteCommand;
        public ICommand DeleteCommand { get; }
       
        ICommand callCommand;
        public ICommand CallCommand { get; }

        async void ExecuteDeleteCommand(EmergencyContactItem r)
            {
                try
                {
                    // Deletion is by Id, followed by a full reload rather than removing the item
                    // locally. If either call fails, the exception goes only to debug output and
                    // the list is left unchanged.
                    await _EmergencyContactAgent.DeleteEmergencyContact(r.Id);
                    await LoadContactsAsync();
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            }

        async void ExecuteCallCommand(EmergencyContactItem r)
            {
                // Passes the contact's Phone to the Xamarin.Essentials PhoneDialer, which opens
                // the device's dialer.
                PhoneDialer.Open(r.Phone);
            }
    }


}
