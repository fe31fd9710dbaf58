/*
 * Lists the mileage trips of one vehicle, with a chart of monthly miles for each year, one chart
 * for all trips, and their total cost. LoadMileagesAsync does all the loading. It refreshes the
 * vehicle lists and picks the vehicle: the one already set, else the primary, else the first. It
 * then fills MileageBag, the year segments and the charts from the mileage agent.
 * DeleteMileageRecord removes one trip through the agent and from MileageBag, then recomputes
 * TotalAmount through UpdateTotalAmount, which reads MileageBag and so needs a load to have run
 * first. Pages, Milage and Configuration all return this same instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Enums;
using Jalvelix.Services;
using Jalvelix.Views;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class MileagePageViewModel : ViewModelBase, ISelectableVehicleViewModel
    {
        #region Properties

        IVehicleAgent _VehicleAgent;
        IMileageAgent _MileageAgent;
        INavigation _Navigation;
        ObservableRangeCollection<MileageItem> _MileageBag;
        ObservableRangeCollection<VehicleItem> _VehicleBag;
        ObservableCollection<SegmentItem> _MileageYearBag;
        OptionItem _SelectedMileageYear;
        bool _NoRecordsFound;
        string _Message;
        string _TotalAmount;
        string _TotalAmountCaption;
        bool _IsFormVisible;
        int _SelectedDateFilterIndex;
        bool _HasVehicle;

        VehicleItem _Vehicle;
        ObservableRangeCollection<VehicleItem> _VehicleItems;

        public ObservableRangeCollection<VehicleItem> VehicleItems
        {
            set { SetProperty(ref _VehicleItems, value); }
        }
        public int SelectedDateFilterIndex
        {
            set
            {
                SetProperty(ref _SelectedDateFilterIndex, value);
            }
        }

        public bool NoRecordsFound
        {
            set { SetProperty(ref _NoRecordsFound, value); }
        }
        public bool IsFormVisible { set { SetProperty(ref _IsFormVisible, value); } }

        public ObservableCollection<SegmentItem> MileageYearBag { set { SetProperty(ref _MileageYearBag, value); } }
        public OptionItem SelectedMileageYear
        {
            set { SetProperty(ref _SelectedMileageYear, value); } }

        public ObservableRangeCollection<MileageItem> MileageBag
        {
            get => _MileageBag;
            set { SetProperty(ref _MileageBag, value); }
        }
        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get => _VehicleBag;
            set { SetProperty(ref _VehicleBag, value); }
        }

        public string Message
        {
            get => _Message;
            set { SetProperty(ref _Message, value); }
        }

        public string TotalAmount
        {
            get => _TotalAmount;
            set { SetProperty(ref _TotalAmount, value); }
        }
        public string TotalAmountCaption
        {
            get => _TotalAmountCaption;
            set { SetProperty(ref _TotalAmountCaption, value); }
        }

        public bool HasVehicle { get => _HasVehicle; set { SetProperty(ref _HasVehicle, value); } }
        /// <summary>
        /// Setting Vehicle writes the field with no change notification; the next LoadMileagesAsync
        /// then loads that vehicle's trips instead of choosing the primary or first one.
        /// </summary>
        public VehicleItem Vehicle
        {
            get => _Vehicle;
            set
            {
                _Vehicle = value;
            }
        }

        int _SelectedMileageType;
        bool _IsScrolling;
        MileageItem _SelectedMileageItem;
        MileageItem _SelectedMileage;
        List<MileageItem> _MilageActiveGroupItems;
        MileageOverviewView _MileageOverviewView;
        List<MonthlyMilesChart> _GetMonthlyMilesCharts = new List<MonthlyMilesChart>();
        MonthlyMilesChart _GetMonthlyMilesChartTotal = new MonthlyMilesChart(new List<MileageItem>());

        /// <summary>
        /// 0: the trips of the vehicle; else those of a second vehicle.
        /// </summary>
        public int SelectedMileageType { get => _SelectedMileageType; set { SetProperty(ref _SelectedMileageType, value); } }

        public bool IsScrolling { get => _IsScrolling; set { SetProperty(ref _IsScrolling, value); } }

        public MileageItem SelectedMileageItem { get => _SelectedMileageItem; set { SetProperty(ref _SelectedMileageItem, value); } }

        public MileageItem SelectedMileage { get => _SelectedMileage; set { SetProperty(ref _SelectedMileage, value); } }

        /// <summary>
        /// The trips of the month that is selected on a chart.
        /// </summary>
        public List<MileageItem> MilageActiveGroupItems { get => _MilageActiveGroupItems; set { SetProperty(ref _MilageActiveGroupItems, value); } }

        public MileageOverviewView MileageOverviewView { get => _MileageOverviewView; set { SetProperty(ref _MileageOverviewView, value); } }

        /// <summary>
        /// The monthly miles of each year of the vehicle (one chart for each of MileageYearBag), and of all its trips.
        /// </summary>
        public List<MonthlyMilesChart> GetMonthlyMilesCharts { get => _GetMonthlyMilesCharts; set { SetProperty(ref _GetMonthlyMilesCharts, value); } }

        public MonthlyMilesChart GetMonthlyMilesChartTotal { get => _GetMonthlyMilesChartTotal; set { SetProperty(ref _GetMonthlyMilesChartTotal, value); } }

        /// <summary>
        /// MileagePage reaches this view model as VM.Pages.Milage and VM.Pages.Configuration (another version's
        /// global view models), and the selected year's chart by SelectedMilesDataAndMaintenanceIndex.
        /// </summary>
        public MileagePageViewModel Pages => this;

        public MileagePageViewModel Milage => this;

        public MileagePageViewModel Configuration => this;

        /// <summary>
        /// The chart for the selected year is GetMonthlyMilesCharts at this index; it lines up with
        /// MileageYearBag because both lists are built from the same years in the same order.
        /// </summary>
        public int SelectedMilesDataAndMaintenanceIndex => _SelectedDateFilterIndex;
        #endregion

        #region Constructor

        public MileagePageViewModel(IVehicleAgent VehicleAgent, IMileageAgent MileageAgent, INavigation navigation)
        {
            _VehicleAgent = VehicleAgent;
            _MileageAgent = MileageAgent;
            _Navigation = navigation;
        }



        #endregion

        #region Methods

        /// <summary>
        /// The trips of the vehicle (the primary one, unless another was picked), the latest first, with their
        /// years, their charts and their total.
        /// </summary>
        public async Task LoadMileagesAsync()
        {
            var vehicles = (await _VehicleAgent.GetVehiclesAsync()).Select(v => new VehicleItem(v)).ToList();

            // Both vehicle collections are built from this one list, so they hold the same
            // VehicleItem objects.
            VehicleBag = new ObservableRangeCollection<VehicleItem>(vehicles);
            VehicleItems = new ObservableRangeCollection<VehicleItem>(vehicles);
            HasVehicle = vehicles.Count > 0;

            // GetPrimaryVehicleOnly reads _VehicleItems, which was set just above, and Any
            // guarantees its First call finds a primary vehicle. With no vehicles at all, _Vehicle
            // stays null and every list and chart below is filled empty.
            if (_Vehicle == null && vehicles.Any(v => v.IsPrimaryVehicle))
                GetPrimaryVehicleOnly();
            if (_Vehicle == null)
                _Vehicle = vehicles.FirstOrDefault();

            var mileages = new List<MileageItem>();
            var years = new List<int>();
            if (_Vehicle != null)
            {
                // Each trip gets the chosen vehicle's name, and the list is ordered latest
                // CreatedDate first, which is the order MileageBag shows.
                mileages = (await _MileageAgent.GetMileagesAsync(_Vehicle.Id))
                    .Select(m => new MileageItem(m) { VehicleName = _Vehicle.Name })
                    .OrderByDescending(m => m.CreatedDate)
                    .ToList();
                // One year is taken for each item the agent returns, in the order it returns them;
                // these years drive both the segments and the per-year charts.
                years = (await _MileageAgent.GetMileagesYears(_Vehicle.Id)).Select(m => m.CreatedDate.Year).ToList();
            }

            MileageBag = new ObservableRangeCollection<MileageItem>(mileages);
            MileageYearBag = new ObservableCollection<SegmentItem>(years.Select(y => new SegmentItem { Text = y.ToString() }));
            // For example, years 2021 and 2022 give segments "2021" and "2022" and two charts, the
            // first built only from trips created in 2021; the total chart gets every trip.
            GetMonthlyMilesCharts = years.Select(y => new MonthlyMilesChart(mileages.Where(m => m.CreatedDate.Year == y))).ToList();
            GetMonthlyMilesChartTotal = new MonthlyMilesChart(mileages) { IsSpinnerLoading = true };

            // NoRecordsFound must be set before Message, since Message reads the backing field
            // _NoRecordsFound.
            NoRecordsFound = mileages.Count == 0;
            Message = _NoRecordsFound ? ResxLocalizationService.GetStringResource("NoRecordsFound") : string.Empty;
            TotalAmountCaption = ResxLocalizationService.GetStringResource("TotalReimbursement");
            // MileageBag is set above, so the sum covers the trips just loaded.
            UpdateTotalAmount();
        }

        /// <summary>
        /// Shows the message to the person; the action that asked for it stops.
        /// </summary>
        public async Task<bool> VerifyAndDisplayToast(string title, string message, FontSizeType fontSizeType)
        {
            // The alert has a single localized Ok button, and the await lasts until it is
            // dismissed; the result is always true.
            await Application.Current.MainPage.DisplayAlert(title, message, ResxLocalizationService.GetStringResource("Ok"));
            return true;
        }

        public void GetPrimaryVehicleOnly()
        {
            // Gives _Vehicle null when _VehicleItems is null; otherwise First throws
            // InvalidOperationException when no item is marked primary, so callers outside
            // LoadMileagesAsync need a primary vehicle in the list.
            _Vehicle = _VehicleItems?.Where(x => x.IsPrimaryVehicle).First() as VehicleItem;
            IsFormVisible = true;
        }


        void UpdateTotalAmount()
        {
            // Sums TripCost over every trip in MileageBag. For example, trips costing 10 and 5
            // give TotalAmount the string form of 15, and an empty bag gives that of 0.
            var total = _MileageBag.Sum(x => x.TripCost);
            TotalAmount = total.ToString();
        }

        #endregion

        #region Commands

        ICommand deleteCommand;

        /// <summary>
        /// The command takes the trip to delete as its parameter and is cached after first read.
        /// </summary>
        public ICommand DeleteCommand => deleteCommand ?? (deleteCommand = new Command<MileageItem>(async r => await DeleteMileageRecord(r)));

        async Task DeleteMileageRecord(MileageItem item)
        {
            IsBusy = true;

            #region Delete Selected Transaction
            // The record is deleted through the agent before the local list changes, so the list
            // loses the trip only once that call returns.
            await _MileageAgent.DeleteMileageAsync(item.ToEF());

            #endregion

            #region Delete View Models
            // Only the list and TotalAmount are refreshed here; the year segments and charts keep
            // what the last load built until LoadMileagesAsync runs again.
            _MileageBag.Remove(item);
            UpdateTotalAmount();
            #endregion

            IsBusy = false;
        }

        #endregion
    }
}
