/*
 * Backs the maintenance list for one vehicle. RefreshMaintenanceData first picks the primary
 * vehicle if none is set. It then rebuilds the year segments, loads the records that match Filter,
 * keeps those of the chosen year and sorts them newest first. Finally it updates the empty-state
 * flag, the message and the total. Errors are caught and returned as text instead of thrown, so
 * callers must check the returned string.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using FormsToolkit;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Specification.Business;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class MaintenancePageViewModel : ViewModelBase, ISelectableVehicleViewModel
    {
        IMaintenanceAgent _MaintenanceAgent;
        INavigation _Navigation;
        IVehicleAgent _VehicleAgent;
        Helpers.ObservableRangeCollection<MaintenanceItem> _MaintenanceBag = new Helpers.ObservableRangeCollection<MaintenanceItem>();
        Helpers.ObservableRangeCollection<SettingsItem> _VehicleItems;
        System.Collections.ObjectModel.ObservableCollection<SegmentItem> _MaintenanceYearBag;
        Helpers.ObservableRangeCollection<VehicleItem> _VehicleBag = new Helpers.ObservableRangeCollection<VehicleItem>();
        bool _NoRecordsFound;
        string _Message;
        string _Filter;
        VehicleItem _Vehicle;
        string _TotalAmount;
        string _TotalAmountCaption;
        int _SelectedDateFilterIndex;
        MaintenanceItem _SelectedMaintenance;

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
        public MaintenanceItem SelectedMaintenance { get { return _SelectedMaintenance; } set { _SelectedMaintenance = value; OnPropertyChanged("SelectedMaintenance"); } }

        public MaintenancePageViewModel(IMaintenanceAgent MaintenanceAgent, IVehicleAgent  vehicleAgent, INavigation navigation)
        {
            _MaintenanceAgent = MaintenanceAgent;
            _Navigation = navigation;
            _VehicleAgent = vehicleAgent;
        }

        /// <summary>
        /// Sums Cost over the records currently shown. A positive total is formatted as currency in
        /// the current culture; for example, costs of 12.50 and 7.50 give 20 and then "$20.00"
        /// under en-US. A zero or negative total shows the plain text "0.00" with no currency
        /// symbol.
        /// </summary>
        private void UpdateTotalAmount()
        {
            decimal totalAmount = MaintenanceBag.Sum(m => m.Cost);
            TotalAmount = (totalAmount > 0) ? totalAmount.ToString("c") : "0.00";
            TotalAmountCaption = "Total";
        }

        /// <summary>
        /// Takes the first vehicle flagged as primary. VehicleBag is cleared either way, so
        /// afterwards it holds one item or none, and Vehicle points at that item or is null.
        /// </summary>
        public async Task GetPrimaryVehicleOnly()
        {
            var primaryVehicle = (await _VehicleAgent.GetVehiclesAsync()).Where(vehicle => vehicle.IsPrimaryVehicle == true).FirstOrDefault();
            VehicleBag.Clear();
            if (primaryVehicle == null) Vehicle = null;
            else
            {
                VehicleBag.Add(new VehicleItem(primaryVehicle));
                Vehicle = VehicleBag[0];
            }
        }

        /// <summary>
        /// Shows the maintenance records of the vehicle (the primary one at first) that hold the filter, of the year
        /// chosen (of every year at first), with their total; what kept them from showing, if anything.
        /// </summary>
        public async Task<string> RefreshMaintenanceData()
        {
            try
            {
                // The primary vehicle is loaded only while no vehicle is set, so a vehicle set
                // earlier is kept across refreshes.
                if (Vehicle == null)
                    await GetPrimaryVehicleOnly();

                if (Vehicle == null)
                    MaintenanceBag.Clear();
                else
                {
                    // Years are used in the order the agent returns them. They are not sorted or
                    // de-duplicated here, and the segment list below follows the same order.
                    var years = (await _MaintenanceAgent.GetMaintenanceYearsAsync(Vehicle.Id)).Select(m => m.ServiceDate.Year).ToList();
                    MaintenanceYearBag = new System.Collections.ObjectModel.ObservableCollection<SegmentItem>(
                        new[] { Resources.AppResources.All }.Concat(years.Select(y => y.ToString())).Select(t => new SegmentItem { Text = t }));
                    // Segment 0 is "All", so segment i maps to years[i - 1]. For example, if the
                    // agent returns two years, index 1 picks the first year and 2 picks the
                    // second. Index 0, or 3 and above, gives null, which shows every year.
                    int? year = SelectedDateFilterIndex > 0 && SelectedDateFilterIndex <= years.Count ? years[SelectedDateFilterIndex - 1] : null;

                    // Filter goes to the agent with the vehicle id, but the year is applied in
                    // memory afterwards. The records are sorted newest first, wrapped as
                    // MaintenanceItem and swapped in with a single range replace.
                    var maintenances = await _MaintenanceAgent.GetMaintenancesAsync(new MaintenanceSearchSpecification(Vehicle.Id, Filter));
                    MaintenanceBag.ReplaceRange(maintenances.Where(m => year == null || m.ServiceDate.Year == year)
                                                            .OrderByDescending(m => m.ServiceDate)
                                                            .Select(m => new MaintenanceItem(m)));
                }

                // This runs in both branches, so a missing vehicle also shows the no-records
                // message and a total of "0.00".
                NoRecordsFound = MaintenanceBag.Count == 0;
                Message = NoRecordsFound ? Resources.AppResources.NoRecordsOnFileGeneric : null;
                UpdateTotalAmount();
                return null;
            }
            catch (Exception ex)
            {
                // Changes made before the exception stay in place; for example, Vehicle or the
                // year segments may already be updated.
                return ex.Message;
            }
        }
    }
}
