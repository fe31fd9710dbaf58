using System.Linq;
using System.Timers;
using FormsToolkit;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Util;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class MaintenancePageViewModel : ViewModelBase, ISelectableVehicleViewModel
    {
        IMaintenanceAgent _MaintenanceAgent;
        INavigation _Navigation;
        IVehicleAgent _VehicleAgent;
        Helpers.ObservableRangeCollection<MaintenanceItem> _MaintenanceBag;
        Helpers.ObservableRangeCollection<SettingsItem> _VehicleItems;
        System.Collections.ObjectModel.ObservableCollection<SegmentItem> _MaintenanceYearBag;
        Helpers.ObservableRangeCollection<VehicleItem> _VehicleBag;
        bool _NoRecordsFound;
        string _Message;
        string _Filter;
        VehicleItem _Vehicle;
        string _TotalAmount;
        string _TotalAmountCaption;
        int _SelectedDateFilterIndex;

        public Helpers.ObservableRangeCollection<SettingsItem> VehicleItems { get { return _VehicleItems; } set { _VehicleItems = value; OnPropertyChanged("VehicleItems"); } }
        public System.Collections.ObjectModel.ObservableCollection<SegmentItem> MaintenanceYearBag { get { return _MaintenanceYearBag; } set { _MaintenanceYearBag = value; OnPropertyChanged("MaintenanceYearBag"); } }
        public VehicleItem Vehicle { get { return _Vehicle; } set { _Vehicle = value; OnPropertyChanged("Vehicle"); } }
        public string Filter { get { return _Filter; } set { _Filter = value; OnPropertyChanged("Filter"); } }
        public string Message { get { return _Message; } set { _Message = value; OnPropertyChanged("Message"); } }
        public bool NoRecordsFound { get { return _NoRecordsFound; } set { _NoRecordsFound = value; OnPropertyChanged("NoRecordsFound"); } }
        public Helpers.ObservableRangeCollection<MaintenanceItem> MaintenanceBag { get { return _MaintenanceBag; } set { _MaintenanceBag = value; OnPropertyChanged("MaintenanceBag"); } }
        public Helpers.ObservableRangeCollection<VehicleItem> VehicleBag { get { return _VehicleBag; } set { _VehicleBag = value; OnPropertyChanged("VehicleBag"); } }
        public string TotalAmount { get { return _TotalAmount; } set { _TotalAmount = value; OnPropertyChanged("TotalAmount"); } }
        public string TotalAmountCaption { get { return _TotalAmountCaption; } set { _TotalAmountCaption = value; OnPropertyChanged("TotalAmountCaption"); } }
        public int SelectedDateFilterIndex { get { return _SelectedDateFilterIndex; } set { _SelectedDateFilterIndex = value; OnPropertyChanged("SelectedDateFilterIndex"); } }

        public MaintenancePageViewModel(IMaintenanceAgent MaintenanceAgent, IVehicleAgent  vehicleAgent, INavigation navigation)
        {
            _MaintenanceAgent = MaintenanceAgent;
            _Navigation = navigation;
            _VehicleAgent = vehicleAgent;
        }

        private void UpdateTotalAmount()
        {
            decimal totalAmount = MaintenanceBag.Sum(m => m.Amount);
            TotalAmount = (totalAmount > 0) ? totalAmount.ToString("c") : "0.00";
            TotalAmountCaption = "Total";
        }

        public void GetPrimaryVehicleOnly()
        {
            var primaryVehicle = VehicleItems.Where(vehicle => vehicle.PrimaryVehicle == true).FirstOrDefault();
            VehicleBag.Clear();
            if (primaryVehicle == null) Vehicle = null;
            else
            {
                VehicleBag.Add(new VehicleItem(primaryVehicle));
                Vehicle = VehicleBag[0];
            }
        }
    }
}
