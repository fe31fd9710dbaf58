using System.Windows.Input;
using Jalvelix.Menu;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.ViewModels;
using FormsToolkit;
using Xamarin.Forms;
using Jalvelix;
using Jalvelix.Helpers;
using Jalvelix.Models;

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

        public string TotalAmountCaption{set { }}

        public bool HasVehicle{set{ }}
        public bool NoRecordsFound { set{ } }

        public int SelectedDateFilterIndex { set{ } }

        public ObservableRangeCollection<EmergencyContactItem> ContactBag { set{ } }
        public string Message { set{ } }   

        public EmergencyViewModel(IEmergencyContactAgent EmergencyContactAgent)
            {
            }
        ICommand deleteCommand;
        public ICommand DeleteCommand { get; }
       
        ICommand callCommand;
        public ICommand CallCommand { get; }

        async void ExecuteDeleteCommand(EmergencyContactItem r)
            {
            }

        async void ExecuteCallCommand(EmergencyContactItem r)
            {
            }
    }


}
