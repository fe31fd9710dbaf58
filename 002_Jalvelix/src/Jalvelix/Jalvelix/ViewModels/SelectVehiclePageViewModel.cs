using Jalvelix.EF.Models;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class SelectVehiclePageViewModel : ViewModelBase
    {
        private Xamarin.Forms.INavigation _Navigation;
        private IVehicleAgent _VehicleAgent;
        private bool _NoRecordsFound;
        private ObservableRangeCollection<VehicleItem> _VehicleBag;
        private ISelectableVehicleViewModel _ParentViewModel;

        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            set { _VehicleBag = value; }
        }

        public bool NoRecordsFound
        {
            set { _NoRecordsFound = value; }
        }

        public SelectVehiclePageViewModel(INavigation navigation, IVehicleAgent vehicleAgent, ISelectableVehicleViewModel parentViewModel
        )
        {
        }
    }
}
