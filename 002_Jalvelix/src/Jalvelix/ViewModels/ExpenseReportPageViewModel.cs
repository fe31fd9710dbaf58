/*
 * Drives an expense report page. It loads the primary vehicles, builds a set of date-range
 * segments, fetches the expenses for the chosen range and groups them into chart rows with a date
 * label. The constructor sets the chart colours and a three-entry filter list, then starts the
 * vehicle load without awaiting it. Callers then use GetReportAsync, which must run
 * LoadDateSegments before GetExpenses because GetExpenses walks the _Bag list that
 * LoadDateSegments fills. ReportType selects cost, gas volume or maintenance figures, and
 * SelectedFilterType can narrow the rows to the current vehicle by tag or by driver. A stored
 * default period is applied at most once per instance; after that, the marked segment decides the
 * range.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.EF;
using Jalvelix.IContracts;
using Jalvelix.Helpers;
using Jalvelix.Enums;
using Jalvelix.Models;
using Jalvelix.Utilities;
using Xamarin.Forms;
using Jalvelix.EF.Models;
using Color = Xamarin.Forms.Color;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// Every property setter below stores its value and raises OnPropertyChanged with the caller's
    /// name. Writing a backing field directly, as SetupChartStyle and GetExpenses do, does not
    /// update the view until the property itself is assigned.
    /// </summary>
    public class ExpenseReportPageViewModel : ViewModelBase, ISelectableVehicleViewModel
    {
        private IVehicleAgent _VehicleAgent;
        private IExpenseAgent _ExpenseAgent;
        private IDashboardAgent _DashboardAgent;
        private IPreferenceAgent _PreferenceAgent;
        private INavigation _Navigation;

        /// <summary>
        /// Rows for the chart. GetExpenses rebuilds only this backing field, and the view sees the
        /// result only when GetReportAsync assigns the property.
        /// </summary>
        ObservableRangeCollection<ExpenseReportItem> _ExpenseData;
        public ObservableRangeCollection<ExpenseReportItem> ExpenseData
        {
            get { return _ExpenseData; }
            set
            {
                _ExpenseData = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Not assigned anywhere within this class.
        /// </summary>
        ObservableRangeCollection<SettingsItem> _VehicleItems;
        public ObservableRangeCollection<SettingsItem> VehicleItems
        {
            get { return _VehicleItems; }
            set
            {
                _VehicleItems = value;
                OnPropertyChanged();
            }
        }

        public bool HasVehicle
        {
            get { return _HasVehicle; }
            set
            {
                _HasVehicle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Public setter with a private getter. The constructor fills it from the dashboard agent's
        /// segment colour, and nothing in this class reads it.
        /// </summary>
        public Color SegmentedControlBackgroundColor { set; private get; }

        /// <summary>
        /// Hex colour string for the chart series, chosen by SetupChartStyle from the dark-mode
        /// preference.
        /// </summary>
        public string SerriesColor
        {
            get { return _SerriesColor; }
            set
            {
                _SerriesColor = value;
                OnPropertyChanged();
            }
        }

        public string ChartTextColor
        {
            get { return _ChartTextColor; }
            set
            {
                _ChartTextColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Vehicle list built by GetPrimaryVehicleOnly. The property is created on first use and
        /// then appended to, not replaced.
        /// </summary>
        ObservableRangeCollection<VehicleItem> _VehicleBag;

        /// <summary>
        /// Filter choices are at position 0 "No Filter", 1 "Tag" and 2 "Driver". Their EnumValue
        /// selects the branch of the switch in GetExpenses.
        /// </summary>
        ObservableRangeCollection<OptionItemType> _FilterTypeBag;

        /// <summary>
        /// Set true by GetExpenses when the agent returns no expenses for the range. Cleared at the
        /// start of each GetReportAsync.
        /// </summary>
        bool _NoRecordsFound;
        public bool NoRecordsFound
        {
            get { return _NoRecordsFound; }
            set
            {
                _NoRecordsFound = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays false until GetExpenses reaches its end with at least one expense, because the
        /// empty-result path returns before setting it. Nothing in this class sets it back to false
        /// after construction.
        /// </summary>
        public bool IsShowForm
        {
            get { return _IsShowForm; }
            set
            {
                _IsShowForm = value;
                OnPropertyChanged();
            }
        }

        public ObservableRangeCollection<OptionItemType> FilterTypeBag
        {
            get { return _FilterTypeBag; }
            set
            {
                _FilterTypeBag = value;
                OnPropertyChanged(); ;
            }
        }

        /// <summary>
        /// Its VehicleUid is matched against expense tags or drivers in the Tag and Driver filters.
        /// GetPrimaryVehicleOnly sets it to the first primary vehicle, and it must be non-null
        /// before those filters run.
        /// </summary>
        VehicleItem _Vehicle;
        OptionItemType _SelectedFilterType;

        public VehicleItem Vehicle
        {
            get { return _Vehicle; }
            set
            {
                _Vehicle = value;
                OnPropertyChanged();
            }
        }
        public OptionItemType SelectedFilterType
        {
            get { return _SelectedFilterType; }
            set
            {
                _SelectedFilterType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Zero-based position of the selected date segment, which LoadDateSegments marks. Position
        /// n is the segment with Sequence n + 1, so 0 is "This Week" and 5 is "This Quarter".
        /// </summary>
        int _SelectedDateFilterIndex = 0;
        public int SelectedDateFilterIndex
        {
            get { return _SelectedDateFilterIndex; }
            set
            {
                _SelectedDateFilterIndex = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Segment labels shown by the view. Each LoadDateSegments call creates a new collection,
        /// so bindings see a fresh instance every time.
        /// </summary>
        ObservableCollection<SegmentItem> _DateFilterBag;
        public ObservableCollection<SegmentItem> DateFilterBag
        {
            get { return _DateFilterBag; }
            set
            {
                _DateFilterBag = value;
                OnPropertyChanged();
            }
        }

        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get { return _VehicleBag; }
            set
            {
                _VehicleBag = value;
                OnPropertyChanged();
            }
        }

        string _Message;

        public string Message
        {
            get { return _Message; }
            set
            {
                _Message = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Cleared to an empty string when no expenses match; nothing in this class fills it
        /// otherwise.
        /// </summary>
        string _TotalAmount;
        public string TotalAmount
        {
            get { return _TotalAmount; }
            set
            {
                _TotalAmount = value;
                OnPropertyChanged();
            }
        }

        private bool _IsShowForm;
        string _ReportLabel;
        public string ReportLabel
        {
            get { return _ReportLabel; }
            set
            {
                _ReportLabel = value;
                OnPropertyChanged();
            }
        }

        string _SerriesLabel;
        public string SerriesLabel
        {
            get { return _SerriesLabel; }
            set
            {
                _SerriesLabel = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// 0 reports cost, 1 reports gas volume, and any other value reports maintenance cost. It
        /// picks the filter type in LoadDateSegments and the summed field in GetExpenses, and it is
        /// passed to the expense agent.
        /// </summary>
        int _ReportType;
        public int ReportType
        {
            get { return _ReportType; }
            set
            {
                _ReportType = value;
                OnPropertyChanged();
            }
        }

        string _SerriesColor;

        string _ChartTextColor;


        /// <summary>
        /// Text describing the span of the expenses shown, written by GetDateRangeLabel.
        /// </summary>
        string _ChartDateRageLabel;
        public string ChartDateRageLabel
        {
            get { return _ChartDateRageLabel; }
            set
            {
                _ChartDateRageLabel = value;
                OnPropertyChanged();
            }
        }


        bool _HasVehicle;

        /// <summary>
        /// Caches the command so SelectedProviderChanged returns the same Command instance each
        /// time.
        /// </summary>
        ICommand pickerCommand;

        /// <summary>
        /// Stores the agents, sets the labels, chart colours and filter list, then starts
        /// GetPrimaryVehicleOnly. That method is async void, so the constructor returns before
        /// vehicles are loaded, and an exception thrown inside it cannot be caught by whoever
        /// constructs this object.
        /// </summary>
        public ExpenseReportPageViewModel(IVehicleAgent VehicleAgent, IDashboardAgent DashboardAgent, IExpenseAgent ExpenseAgent, IPreferenceAgent PreferenceAgent, string reportLabel, int reportType, INavigation navigation)
        {
            _VehicleAgent = VehicleAgent;
            _DashboardAgent = DashboardAgent;
            _ExpenseAgent = ExpenseAgent;
            _PreferenceAgent = PreferenceAgent;
            _Navigation = navigation;

            ReportLabel = reportLabel;
            ReportType = reportType;

            // Runs before any report is built, so the series and text colours follow the dark-mode
            // preference from the start.
            SetupChartStyle();

            IsShowForm = false;
            NoRecordsFound = false;

            SegmentedControlBackgroundColor = _DashboardAgent.GetSegmentColor();

            // Writes the backing field directly, so no change notification is raised during
            // construction.
            _HasVehicle = true;

            // create the filter bag
            OptionItemType filter0 = new OptionItemType();
            // The "No Filter" entry starts with Status true and EnumValue 0, which sends
            // GetExpenses to its default branch that groups by date.
            filter0.Name = "No Filter";
            filter0.Status = true;
            filter0.EnumValue = 0;

            // first filter 
            OptionItemType _FirstFilter = new OptionItemType();
            _FirstFilter.Name = "Tag";
            _FirstFilter.Status = false;
            _FirstFilter.EnumValue = 1;

            // second filter 
            OptionItemType _SecondFilter = new OptionItemType();
            _SecondFilter.Name = "Driver";
            _SecondFilter.Status = false;
            _SecondFilter.EnumValue = 2;


            // Position matters here: SelectedFilterType and GetPrimaryVehicleOnly both take index
            // 0, the "No Filter" entry.
            ObservableRangeCollection<OptionItemType> FilterListBag = new ObservableRangeCollection<OptionItemType>()
            {
              filter0,  _FirstFilter, _SecondFilter
            };

            // default to filers
            FilterTypeBag = FilterListBag;
            SelectedFilterType = FilterListBag[0];


            // Not awaited; see the constructor comment above.
            GetPrimaryVehicleOnly();


        }

        /// <summary>
        /// Loads the primary vehicles into VehicleBag and makes the first one current. vehicleBag
        /// is a deferred query, so every Count() and the foreach re-run the Where and Select and
        /// create new VehicleItem objects; the awaited fetch itself happens once. With no primary
        /// vehicle, nothing is changed.
        /// </summary>
        public async void GetPrimaryVehicleOnly()
        {
            var vehicleBag = (await _VehicleAgent.GetVehiclesAsync()).Where(v => v.IsPrimaryVehicle).Select(v => new VehicleItem(v));

            if (vehicleBag != null)
            {
                if (vehicleBag.Count() > 0)
                {
                    // check to see if there is a vehicle for the logo 
                    Preference defaultVehicleLogo = await _PreferenceAgent.GetSingleByUserPreferenceVehicleLogoAndVehicleUid(vehicleBag.FirstOrDefault().VehicleUid);

                    // Stays 0 when no logo preference exists; in that case a preference with value
                    // "0" is saved and the dashboard logo is set to 0. When a preference exists,
                    // its value must parse as an int or int.Parse throws.
                    int vehicleLogoID = 0;

                    if(defaultVehicleLogo != null)
                    {
                        vehicleLogoID = int.Parse(defaultVehicleLogo.PreferenceValue);
                    }
                    else
                    {
                        Preference preference = new Preference();
                        preference.PreferenceType = (int)UserPreference.VehicleLogo;
                        preference.PreferenceValue = "0";

                        await _PreferenceAgent.SavePreference(preference);
                    }

                    _DashboardAgent.SetCurrentVehicleLogo(vehicleLogoID);

                    bool disableVehicleTags = false;

                    if(vehicleBag.Count() < 1)
                    {
                        disableVehicleTags = true;
                    }


                    // Either preference may be null, in which case the corresponding unit is left
                    // unset on each VehicleItem.
                    Preference distancePreference = await _PreferenceAgent.GetSingleByUserPreferenceDistance();

                    Preference actualUsedGasVolume = await _PreferenceAgent.GetSingleByUserPreferenceActualUsedVolumeUnit();
                   

                    // Number badges appear only with at least two primary vehicles. With three
                    // vehicles they read "1", "2", "3"; with one vehicle the badge is the empty
                    // string.
                    bool showNumber = false;
                    if (vehicleBag.Count() > 1)
                    {
                        showNumber = true;
                    }

                    if (VehicleBag == null)
                    {
                        VehicleBag = new ObservableRangeCollection<VehicleItem>();
                    }

                    int loopIncrement = 0;
                    foreach (var v in vehicleBag)
                    {
                        loopIncrement = loopIncrement + 1;

                        string numberBadge = "";
                        if (showNumber == true)
                        {
                            numberBadge = loopIncrement.ToString();
                        }

                        // Builds a fresh item from the projected vehicle, with a fixed button
                        // width and colour.
                        VehicleItem vPack = new VehicleItem
                        {
                            ButtonWidth = "50",
                            NumberBadge = numberBadge,
                            ButtonColor = "#2095F2",
                            VehicleUid = v.VehicleUid,
                            Year = v.Year,
                            Make = v.Make,
                            Model = v.Model,
                            Color = v.Color,
                            Odometer = v.Odometer,
                            GasType = v.GasType,
                            PhotoBase64String = v.PhotoBase64String,
                            LogoBase64String = v.LogoBase64String,



                        };

                        if(distancePreference != null)
                        {
                            vPack.DistanceUnit = distancePreference.PreferenceValue;
                        }

                        if (actualUsedGasVolume != null)
                        {
                            vPack.VolumeUnit = actualUsedGasVolume.PreferenceValue;
                        }

                        // ProfileColorUidList holds '|'-separated colours: the first part is used
                        // in light mode, the second in dark mode. In dark mode the string must
                        // therefore contain a '|', or indexing [1] throws.
                        if (_PreferenceAgent.DarkModeIsEnabled() == true)
                        {
                            vPack.ProfileColor = v.ProfileColorUidList.Split('|')[1];
                        }
                        else
                        {
                            vPack.ProfileColor = v.ProfileColorUidList.Split('|')[0];
                        }


                        // A null or empty tag list becomes the one-entry list "N/A". Otherwise the
                        // tags are the '|'-separated parts, so "a|b" gives two tags.
                        if (v.VehicleTagList == "" || v.VehicleTagList == null)
                        {
                            vPack.TagBag = new List<string>()
                                {
                                     "N/A"
                                };
                        }
                        else
                        {
                            vPack.TagBag = v.VehicleTagList.Split('|').ToList();
                        }

                        if (disableVehicleTags == false)
                        {
                            vPack.TagVisible = true;
                        }

                        VehicleBag.Add(vPack);
                    }

                    // The current vehicle defaults to the first primary vehicle, and the filter is
                    // reset to "No Filter".
                    Vehicle = VehicleBag.FirstOrDefault();
                    SelectedFilterType = FilterTypeBag[0];
                }
            }
        }

       void EnsureCollectionsAreHydrated()
        {
            return; 
        }

        /// <summary>
        /// Command bound to a picker; when run, it pops the current page from the navigation stack.
        /// </summary>
        public ICommand SelectedProviderChanged
            => pickerCommand ?? (pickerCommand = new Command(async () => await SelectedOptionChanged()));

        async Task SelectedOptionChanged()
        {
            await _Navigation.PopAsync();

        }

        /// <summary>
        /// Sets the backing fields first, then assigns them through the properties so each property
        /// raises one change notification with the chosen colour.
        /// </summary>
        private void SetupChartStyle()
        {
            if (_PreferenceAgent.DarkModeIsEnabled() == true)
            {
                _SerriesColor = "#db9b37";
                _ChartTextColor = "#FFFFFF";
            }
            else
            {

                _SerriesColor = "#74AC75";
                _ChartTextColor = "#000000";
            }

            SerriesColor = _SerriesColor;

            ChartTextColor = _ChartTextColor;

        }

        /// <summary>
        /// Rebuilds the seven date segments on the main thread and stores their ranges in _Bag for
        /// GetExpenses. Each entry gets a Sequence from 1 to 7 that fixes its position. Each also
        /// gets a Trigger that a stored default-period preference is matched against: This Quarter
        /// 0, This Year 1, This Decade 2, This Month 3, This Week 6, Past Year 7 and Specific Year
        /// -1.
        /// </summary>
        async Task LoadDateSegments()
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                DateFilterBag = new ObservableCollection<SegmentItem>();



                int i = 0;


                DateTime now = DateTime.Now;

                ExpenseReportFilterType reportItemType;

                // Maps ReportType to the filter type stored on every segment: 0 is cost, 1 is gas,
                // anything else is maintenance.
                if (ReportType == 0)
                {
                    reportItemType = ExpenseReportFilterType.Cost;
                }
                else if (ReportType == 1)
                {
                    reportItemType = ExpenseReportFilterType.Gas;
                }
                else
                {
                    reportItemType = ExpenseReportFilterType.Maintenance;
                }

                List<ReportFilterItem> bag = new List<ReportFilterItem>();

                ReportFilterItem filter = new ReportFilterItem();

                // this week
                filter = new ReportFilterItem();

                string item = "This Week";
                i = i + 1;
                filter.SegmentItem = new SegmentItem();
                filter.SegmentItem.Name = item;
                filter.SegmentItem.Status = false;
                // Counts the days back to the culture's first day of the week, kept in 0..6 by
                // adding 7 before the modulo. On a Sunday with a Monday-first culture, (7 + (0 -
                // 1)) % 7 = 6, so the week starts six days earlier. The range ends six days after
                // that start, and both ends carry a time of 00:00.
                int daysFromWeekStart = (7 + (now.DayOfWeek - CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)) % 7;
                filter.ParseStartDateTime = now.Date.AddDays(-daysFromWeekStart);
                filter.ParseEndDateTime = filter.ParseStartDateTime.AddDays(6);
                filter.ExpenseReportFilterType = reportItemType;
                filter.Trigger = 6;
                filter.Sequence = i;

                bag.Add(filter);

                // this month
                filter = new ReportFilterItem();

                item = "This Month";
                i = i + 1;

                filter.SegmentItem = new SegmentItem();
                filter.SegmentItem.Name = item;
                // Covers the whole current calendar month, from day 1 to DaysInMonth, which
                // handles months of 28 to 31 days and leap years.
                filter.ParseStartDateTime = new DateTime(now.Year, now.Month, 1);
                filter.ParseEndDateTime = new DateTime(now.Year, now.Month, DateTime.DaysInMonth(now.Year, now.Month));
                filter.SegmentItem.Status = false;

                filter.ExpenseReportFilterType = reportItemType;
                filter.Trigger = 3;

                filter.Sequence = i;

                // add segmet 
                bag.Add(filter);

                // this year
                filter = new ReportFilterItem();

                item = "This Year";

                i = i + 1;

                filter.SegmentItem = new SegmentItem();
                filter.SegmentItem.Name = item;
                filter.SegmentItem.Status = false;

                // Covers the whole current calendar year.
                filter.ParseStartDateTime = new DateTime(now.Year, 1, 1);
                filter.ParseEndDateTime = new DateTime(now.Year, 12, 31);

                filter.ExpenseReportFilterType = reportItemType;
                filter.Trigger = 1;

                filter.Sequence = i;

                // add segmet 
                bag.Add(filter);

                // past year graph
                filter = new ReportFilterItem();

                item = "Past Year";

                i = i + 1;

                filter.SegmentItem = new SegmentItem();
                filter.SegmentItem.Name = item;
                filter.SegmentItem.Status = false;

                // past year
                filter.ParseStartDateTime = new DateTime(now.Year, now.Month, 1) - TimeSpan.FromDays(364);
                // A window ending on the first day of the current month, starting 364 days before
                // that day.
                filter.ParseEndDateTime = new DateTime(now.Year, now.Month, 1);

                filter.ExpenseReportFilterType = reportItemType;
                filter.Trigger = 7;

                filter.Sequence = i;

                // add segmet 
                bag.Add(filter);

                // this decade

                filter = new ReportFilterItem();

                item = "This Decade";

                i = i + 1;

                filter.SegmentItem = new SegmentItem();
                filter.SegmentItem.Name = item;
                filter.SegmentItem.Status = false;

                // Starts on the first of the month reached by going back ten years and forward
                // four months (current month 5 gives month 9, ten years ago) and ends on the first
                // of the current month.
                var adjustedTime = now.AddYears(-10).AddMonths(4);
                var startDate = new DateTime(adjustedTime.Year, adjustedTime.Month, 1);
                var endDate = new DateTime(now.Year, now.Month, 1);

                filter.ParseStartDateTime = startDate;
                filter.ParseEndDateTime = endDate;


                filter.ExpenseReportFilterType = reportItemType;
                filter.Trigger = 2;

                filter.Sequence = i;

                // add segmet 
                bag.Add(filter);

                // this quarter
                filter = new ReportFilterItem();

                item = "This Quarter";

                i = i + 1;

                filter.SegmentItem = new SegmentItem();
                filter.SegmentItem.Name = item;
                filter.SegmentItem.Status = false;

                // BeginningOfQuarter and EndOfQuarter give the first and last day of the quarter
                // that contains now.
                filter.ParseStartDateTime = this.BeginningOfQuarter(now);
                filter.ParseEndDateTime = this.EndOfQuarter(now);

                filter.ExpenseReportFilterType = reportItemType;
                filter.Trigger = 0;

                filter.Sequence = i;

                // add segmet 
                bag.Add(filter);

                // specific year
                i = i + 1;

                // i was already incremented above, so this entry still receives Sequence 7.
                filter = new ReportFilterItem();

                item = "Specific Year";


                filter.SegmentItem = new SegmentItem();
                filter.SegmentItem.Name = item;
                filter.SegmentItem.Status = false;

                // last year
                filter.ParseStartDateTime = new DateTime(now.Year, 1, 1).AddYears(-1);
                // Covers the whole previous calendar year.
                filter.ParseEndDateTime = new DateTime(now.Year, 12, 31).AddYears(-1);

                filter.ExpenseReportFilterType = reportItemType;
                filter.Trigger = -1;

                filter.Sequence = i;

                // add segmet 
                bag.Add(filter);

                // sort 
                var sortedList = bag.OrderBy(s => s.Sequence);
                // x counts positions in Sequence order, so the segment whose position equals
                // SelectedDateFilterIndex is the only one left with Status true. GetExpenses reads
                // that flag when no default-period preference applies.
                int x = 0;
                foreach (var s in sortedList)
                {
                    if (x == SelectedDateFilterIndex)
                    {
                        s.SegmentItem.Status = true;
                    }
                    else
                    {
                        s.SegmentItem.Status = false;

                    }

                    DateFilterBag.Add(s.SegmentItem);

                    x = x + 1;
                }

                // _Bag keeps the full ReportFilterItems with their date ranges, while
                // DateFilterBag holds only their SegmentItems. Both refer to the same SegmentItem
                // objects.
                _Bag = bag;

            });

            // enforce ui update
            OnPropertyChanged(nameof(DateFilterBag));
            // Raised after the main-thread work so bindings refresh the segment list and anything
            // tied to ReportType.
            OnPropertyChanged(nameof(ReportType));
        }


        /// <summary>
        /// Set only by LoadDateSegments and null until it has run once, which is why GetExpenses
        /// must be called after it.
        /// </summary>
        List<ReportFilterItem> _Bag;

        /// <summary>
        /// Becomes true once a stored default period has matched a segment. From then on the
        /// preference is ignored and the marked segment decides the range.
        /// </summary>
        bool _PreferredPeriodApplied;

        /// <summary>
        /// Builds ChartDateRageLabel from the expense dates actually returned, not from the chosen
        /// segment's range. bag is sorted newest first, so Last() is the earliest date and First()
        /// the latest.
        /// </summary>
        private void GetDateRangeLabel(IOrderedEnumerable<DateTime> bag, IEnumerable<Expense> expenseBag)
        {
            DateTime start = bag.Last();
            DateTime end = bag.First();

            // Checks the expense count, not the number of distinct dates, so two expenses on the
            // same day fall through to the range checks below.
            if (expenseBag.Count() == 1)
            {

                ChartDateRageLabel = bag.FirstOrDefault().ToString("MMMM dd, yyyy");

                return;
            }

            // this year 
            if (start.Month == 1 && start.Day == 1 && end.Month == 12 && end.Day == 31 && start.Year == end.Year)
            {
                // Reached only when the earliest expense is on 1 January and the latest on 31
                // December of the same year.
                ChartDateRageLabel = start.Year.ToString();

                return;
            }

            // this month
            if (start.Day == 1 && end.Day == DateTime.DaysInMonth(end.Year, end.Month) && start.Month == end.Month && start.Year == end.Year)
            {
                // Reached when the earliest and latest expenses fall on the first and last day of
                // a single month.
                ChartDateRageLabel = start.ToString("MMMM-yyyy");

                return;
            }

            // When the dates fall in different years, both ends use the short form with the year,
            // since the year is needed to tell them apart.
            if (start.Year != end.Year)
            {
                ChartDateRageLabel = start.ToString("MMM dd yyyy") + " to " + end.ToString("MMM dd yyyy");

                return;
            }
            ChartDateRageLabel = start.ToString("MMMM dd") + " to " + end.ToString("MMMM dd");


        }

        /// <summary>
        /// Works out the date range, asks the expense agent for matching expenses, and groups them
        /// into _ExpenseData according to SelectedFilterType and ReportType. It writes only the
        /// backing field; GetReportAsync publishes the result.
        /// </summary>
        async Task GetExpenses()
        {
            // Replaced at the start, so an empty result, or an empty Tag or Driver subset, leaves
            // an empty collection rather than the previous rows.
            _ExpenseData = new ObservableRangeCollection<ExpenseReportItem>();

            await Device.InvokeOnMainThreadAsync(async () =>
            {
                // Fallback range, from the first of the current month up to now. It is used when
                // neither a matching trigger nor a marked segment is found.
                DateTime _StartDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                DateTime _EndDateTime = DateTime.Now;

                var userPreferenceUnits = await _PreferenceAgent.GetByUserPreferenceDistanceAndUserPreferenceVolumeAndUserPreferenceConsumption();

                // SingleOrDefault yields null when this preference is absent and throws if more
                // than one such preference is returned.
                Preference asUsed = userPreferenceUnits.Where(x => x.PreferenceType == (int)UserPreference.ActualUsedGasVolumeUnit).SingleOrDefault();

                int? preferenceValue = null;
                Preference preference = await _PreferenceAgent.GetSingleByUserPreferenceDefaultDateReportView();
                // Only read while no default period has been applied; afterwards preferenceValue
                // stays null. The stored value must parse as an int.
                if (preference != null && !_PreferredPeriodApplied)
                {
                    preferenceValue = int.Parse(preference.PreferenceValue);
                }

                var multipler = 1.0m;

                if (asUsed != null)
                {
                    // Litre volumes are scaled by 0.264 for gas rows, so 10 litres sum to 2.64.
                    // Any other unit, or no preference at all, keeps the factor at 1.
                    if ((VolumeUnitType)Int16.Parse(asUsed.PreferenceValue) == VolumeUnitType.LitreUom)
                    {
                        multipler = .264m;
                    }
                    else
                    {
                        multipler = 1;
                    }
                }

                foreach (ReportFilterItem filter in _Bag)
                {
                    if (preferenceValue != null)
                    {

                        // The preference picks a segment by Trigger: a value of 3 matches "This
                        // Month", whose Sequence 2 sets SelectedDateFilterIndex to 1. If no
                        // Trigger matches, the fallback range stays and the flag is not set.
                        if (filter.Trigger == preferenceValue)
                        {


                            _StartDateTime = filter.ParseStartDateTime;
                            _EndDateTime = filter.ParseEndDateTime;

                            SelectedDateFilterIndex = filter.Sequence - 1;
                            _PreferredPeriodApplied = true;
                            break;
                        }

                    }
                    else
                    {
                        // Without a preference, the segment that LoadDateSegments marked from
                        // SelectedDateFilterIndex supplies the range.
                        if (filter.SegmentItem.Status == true)
                        {
                            _StartDateTime = filter.ParseStartDateTime;
                            _EndDateTime = filter.ParseEndDateTime;

                            break;
                        }
                    }
                }

                // retrieve expenses 
                IEnumerable<Expense> eb = await _ExpenseAgent.GetExpensesByReportTypeAndFilterIndex(ReportType, SelectedDateFilterIndex, preferenceValue, _StartDateTime, _EndDateTime);

                // With no expenses, flags the empty state and returns before IsShowForm or the
                // date label is set.
                if (eb.Count() == 0)
                {
                    NoRecordsFound = true;
                    TotalAmount = string.Empty;
                    return;
                }

                // EnumValue 1 narrows to the current vehicle's tag, 2 to its driver, and any other
                // value groups all expenses by date.
                switch (SelectedFilterType.EnumValue)
                {
                    case 1:
                        {
                            // Keeps only expenses whose VehicleTag equals the current vehicle's
                            // Uid, so grouping by VehicleTag yields at most one row summing them.
                            // Vehicle must be set, or this throws when the query runs.
                            IEnumerable<Expense> existingBag = eb.Where(x => x.VehicleTag == Vehicle.VehicleUid);

                            SerriesLabel = "Tag Filter:";

                            if (ReportType == 0)
                            {
                                if (existingBag.Count() > 0)
                                {
                                    GetDateRangeLabel(existingBag.Select(x => x.Date).OrderByDescending(x => x), existingBag.ToList());
                                    // Cost report: one row keyed by the tag, holding the total
                                    // ActualCost.
                                    _ExpenseData = new ObservableRangeCollection<ExpenseReportItem>(existingBag.GroupBy(x => x.VehicleTag)
                                        .Select(x => new ExpenseReportItem()
                                        {
                                            Type = x.Key,
                                            Value = x.Sum(xy => xy.ActualCost)
                                        }));
                                }

                            }
                            else if (ReportType == 1)
                            {
                                if (existingBag.Count() > 0)
                                {
                                    GetDateRangeLabel(existingBag.Select(x => x.Date).OrderByDescending(x => x), existingBag.ToList());

                                    // Gas report: the total GasVolume multiplied by the unit
                                    // factor.
                                    _ExpenseData = new ObservableRangeCollection<ExpenseReportItem>(existingBag.GroupBy(x => x.VehicleTag)
                                        .Select(x => new ExpenseReportItem()
                                        {
                                            Type = x.Key,

                                            Value = x.Sum(xy => xy.GasVolume) * multipler
                                        }));
                                }

                            }
                            else
                            {
                                if (existingBag.Count() > 0)
                                {
                                    GetDateRangeLabel(existingBag.Select(x => x.Date).OrderByDescending(x => x), existingBag.ToList());

                                    _ExpenseData = new ObservableRangeCollection<ExpenseReportItem>(existingBag.GroupBy(x => x.VehicleTag)
                                        .Select(x => new ExpenseReportItem()
                                        {
                                            Type = x.Key,
                                            Value = x.Sum(xy => xy.ActualCost)
                                        }));
                                }
                            }

                            break;
                        }

                    case 2:
                        {
                            // Same as the Tag case, but matched and grouped on VehicleDriver.
                            IEnumerable<Expense> existingBag = eb.Where(x => x.VehicleDriver == Vehicle.VehicleUid);

                            SerriesLabel = "Driver Filter:";

                            if (ReportType == 0)
                            {
                                if (existingBag.Count() > 0)
                                {
                                    GetDateRangeLabel(existingBag.Select(x => x.Date).OrderByDescending(x => x), existingBag.ToList());

                                    _ExpenseData = new ObservableRangeCollection<ExpenseReportItem>(existingBag.GroupBy(x => x.VehicleDriver)
                                        .Select(x => new ExpenseReportItem()
                                        {
                                            Type = x.Key,

                                            Value = x.Sum(xy => xy.ActualCost)
                                        }));
                                }
                            }
                            else if (ReportType == 1)
                            {
                                if (existingBag.Count() > 0)
                                {
                                    // Here the rows are built before the label; neither step
                                    // depends on the other, so the result is the same.
                                    _ExpenseData = new ObservableRangeCollection<ExpenseReportItem>(existingBag.GroupBy(x => x.VehicleDriver)
                                        .Select(x => new ExpenseReportItem()
                                        {
                                            Type = x.Key,

                                            Value = x.Sum(xy => xy.GasVolume) * multipler
                                        }));

                                    GetDateRangeLabel(existingBag.Select(x => x.Date).OrderByDescending(x => x), existingBag.ToList());
                                }

                            }
                            else
                            {
                                if (existingBag.Count() > 0)
                                {
                                    GetDateRangeLabel(existingBag.Select(x => x.Date).OrderByDescending(x => x), existingBag.ToList());

                                    _ExpenseData = new ObservableRangeCollection<ExpenseReportItem>(existingBag.GroupBy(x => x.VehicleDriver)
                                        .Select(x => new ExpenseReportItem()
                                        {
                                            Type = x.Key,
 
                                            Value = x.Sum(xy => xy.ActualCost)
                                        }));
                                }
                            }
                            break;
                        }

                    default:
                        {
                            // No filter: one row per distinct expense date, holding the sum for
                            // that date.
                            if (ReportType == 0)
                            {
                                GetDateRangeLabel(eb.Select(x => x.Date).OrderByDescending(x => x), eb.ToList());

                                // Cost rows are sorted newest first before grouping, and GroupBy
                                // keeps keys in first-appearance order, so rows come out newest
                                // date first with a short month name. The gas and maintenance
                                // branches below do not sort, so their rows follow the order the
                                // agent returned and use numeric month/day/year labels.
                                _ExpenseData = new ObservableRangeCollection<ExpenseReportItem>(eb.OrderByDescending(x => x.Date).GroupBy(x => x.Date)
                                    .Select((x => new ExpenseReportItem()
                                    {
                                        VehicleDateTime = x.Key,
                                        Type = x.Key.ToString("MMM dd yyyy"),
                                        Value = x.Sum(xy => xy.ActualCost)
                                    })));
                            }
                            else if (ReportType == 1)
                            {
                                GetDateRangeLabel(eb.Select(x => x.Date).OrderByDescending(x => x), eb.ToList());

                                _ExpenseData = new ObservableRangeCollection<ExpenseReportItem>(eb
                                                                         .GroupBy(x => x.Date)
                                                                         .Select((x => new ExpenseReportItem()
                                                                         {
                                                                             VehicleDateTime = x.Key,
                                                                             Type = x.Key.ToString("MM/dd/yyyy"),
                                                                             Value = x.Sum(xy => xy.GasVolume) * multipler
                                                                         })));
                            }
                            else
                            {
                                GetDateRangeLabel(eb.Select(x => x.Date).OrderByDescending(x => x), eb.ToList());

                                _ExpenseData = new ObservableRangeCollection<ExpenseReportItem>(eb
                                                                        .GroupBy(x => x.Date)
                                                                        .Select((x => new ExpenseReportItem()
                                                                        {
                                                                            VehicleDateTime = x.Key,
                                                                            Type = x.Key.ToString("MM/dd/yyyy"),
                                                                            Value = x.Sum(xy => xy.ActualCost)
                                                                        })));
                            }
                            break;
                        }
                }

                // Reached only when the agent returned at least one expense.
                IsShowForm = true;
            });
        }

        #region Report

        /// <summary>
        /// The report of the period chosen: its segments, then the rows of its expenses. The pages load it as they
        /// appear and as the period changes.
        /// </summary>
        public async Task<ObservableRangeCollection<ExpenseReportItem>> GetReportAsync()
        {
            // Cleared first so an earlier empty result does not linger; GetExpenses sets it again
            // if nothing matches.
            NoRecordsFound = false;
            await LoadDateSegments();
            await GetExpenses();
            // Assigning through the property raises the change notification that the backing-field
            // writes in GetExpenses did not.
            ExpenseData = _ExpenseData;
            return ExpenseData;
        }

        /// <summary>
        /// The first and the last day of the quarter of the date.
        /// </summary>
        DateTime BeginningOfQuarter(DateTime date)
        {
            // Integer division maps each month to the first month of its quarter: month 8 gives (7
            // / 3) * 3 + 1 = 7.
            return new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1);
        }

        /// <summary>
        /// One day before the next quarter begins. For month 11, the quarter starts in month 10;
        /// three months on is month 1 of the next year, and stepping back a day gives the last day
        /// of month 12.
        /// </summary>
        DateTime EndOfQuarter(DateTime date)
        {
            return BeginningOfQuarter(date).AddMonths(3).AddDays(-1);
        }

        #endregion
    }
}
