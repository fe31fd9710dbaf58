/*
 * Drives the dashboard page for one selected vehicle: per-category expense totals in SummaryData,
 * chart colors, date-range captions, the current-year DashboardItem and a name/value card for a
 * single day. LoadOnAppearing runs GetPrimaryVehicleOnly, which fills VehicleBag and picks a
 * vehicle, and then LoadDashboard. LoadDashboard walks the vehicle's active preferences and hands
 * each matching case to a GetReport or GetSummaryReport overload and to GetDateRangeLabel.
 * ShowReportOfDate passes a day to ShowVehicleReportByDate, whose lookup is queued on the main
 * thread. Queries go through the injected IDashboardAgent or through the ObjectContext property,
 * which yields a new context on every read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.EntityFrameworkCore;
using Jalvelix.Models;
using Jalvelix.Helpers;
using Jalvelix.Views;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Xamarin.Forms;
using Jalvelix.EF.Context;
using Jalvelix.Pages;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// Holds all dashboard state in the instance fields below. The loaders change that state in
    /// place and reach the page through property setters and collection events, not through return
    /// values. No member takes a lock, and work queued with Device.BeginInvokeOnMainThread writes
    /// to the same properties as the synchronous loaders.
    /// </summary>
    public class DashboardPageViewModel : ViewModelBase, ISelectableVehicleViewModel
    {
        /// <summary>
        /// Navigation handed in through the constructor and kept for the life of the view model.
        /// </summary>
        private INavigation _Navigation;
        /// <summary>
        /// Currently selected vehicle. Its ID scopes the preference, expense and dashboard queries
        /// in LoadDashboard, so it must be set before that method runs with a non-empty VehicleBag.
        /// GetPrimaryVehicleOnly sets it only while it is still null.
        /// </summary>
        private VehicleItem _Vehicle;
        /// <summary>
        /// All vehicles read by GetPrimaryVehicleOnly. That method assigns this field directly, so
        /// replacing the list raises no change notification for VehicleBag. LoadDashboard and
        /// ConfigureVehicleProfileImage do nothing while it is null or empty.
        /// </summary>
        private ObservableRangeCollection<VehicleItem> _VehicleBag;
        private bool _HasVehicle;
        /// <summary>
        /// Path of the picture shown for the vehicle. ConfigureVehicleProfileImage sets it from the
        /// agent's first image. ShowVehicleReportByDate first clears it to an empty string and then
        /// sets it from the media service.
        /// </summary>
        private string _VehicleImage;
        /// <summary>
        /// Rows of the expense chart. LoadDashboard clears it once per load, and every report
        /// branch then appends to it, so several active preferences produce rows side by side
        /// rather than replacing each other.
        /// </summary>
        private ObservableRangeCollection<ExpenseReportItem> _SummaryData;
        /// <summary>
        /// Like the per-category collections that follow, this starts null and is created empty by
        /// EnsureCollectionsAreHydrated on the first LoadDashboard call.
        /// </summary>
        private ObservableRangeCollection<ExpenseReportItem> _ExpenseData;
        private ObservableRangeCollection<ExpenseReportItem> _MaintenanceExpenseData;
        private ObservableRangeCollection<ExpenseReportItem> _VehiclePartsExpenseData;
        private ObservableRangeCollection<ExpenseReportItem> _VehicleWashExpenseData;
        private ObservableRangeCollection<ExpenseReportItem> _VehiclePaymentExpenseData;
        private ObservableRangeCollection<ExpenseReportItem> _RentalExpenseData;
        private ObservableRangeCollection<ExpenseReportItem> _ParkingExpenseData;
        private ObservableRangeCollection<ExpenseReportItem> _TollsExpenseData;
        private ObservableRangeCollection<ExpenseReportItem> _OtherExpenseData;
        /// <summary>
        /// The nine date-range captions from here on are written together by GetDateRangeLabel with
        /// one shared text, so they hold the same value after each call.
        /// </summary>
        private string _FuelDateRageLabel;
        private string _MaintenanceDateRageLabel;
        private string _PaymentDateRageLabel;
        private string _AutoPartsDateRageLabel;
        private string _AutoWashDateRageLabel;
        private string _RentalDateRageLabel;
        private string _ParkingDateRageLabel;
        private string _TollWayDateRageLabel;
        private string _OtherDateRageLabel;
        /// <summary>
        /// Set by ShowVehicleReportByDate: false once a real date is being shown, and true when the
        /// date is DateTime.MinValue and only the error row is listed.
        /// </summary>
        private bool _NeedsProfileImage;
        private string _SelectedItemName;
        private int _SelectedIndex;
        private double _SelectedItemsPercentage;
        private string _Filter;
        private string _FeedStatus;
        private string _Greetings;
        private IDashboardAgent _DashboardAgent;
        /// <summary>
        /// LoadDashboard reads this flag for two choices: the plain captions or the ones ending in
        /// '(No records in current date range)', and the full date lists or the lists narrowed to
        /// the current week.
        /// </summary>
        private bool _NoRecordsFound;
        /// <summary>
        /// Cleared when SummaryData ends up empty or the dashboard item reports DashboardCode 1.
        /// The calendar-date branch of LoadDashboard sets it.
        /// </summary>
        private bool _HasSummaryData;
        /// <summary>
        /// True only when the dashboard item's Maintenance value converts to an integer above zero.
        /// It is recomputed at the end of every LoadDashboard that finds vehicles.
        /// </summary>
        private bool _IsShowSalaryHistory;
        /// <summary>
        /// Status text: the date line from ShowVehicleReportByDate, 'No expenses yet' when the
        /// chart is empty, or an empty string after a failed load.
        /// </summary>
        private string _Message;
        /// <summary>
        /// Totals for the selected vehicle, replaced through the IDashboardAgent at the end of each
        /// LoadDashboard, even when building the chart threw.
        /// </summary>
        private DashboardItem _Dashboard;
        private string _CurrentJobCaptionLabel;
        private string _StartDateCaptionLabel;
        /// <summary>
        /// Caption describing the first active preference, built in the first loop of
        /// LoadDashboard.
        /// </summary>
        private string _FuelFilterName;
        /// <summary>
        /// The three chart colors hold the string form of theme resources, or fixed fallback
        /// strings when a resource key is absent. SetupChartStyle sets all three on each call that
        /// does not throw.
        /// </summary>
        private string _SerriesColor;
        private string _ChartTextColor;
        private string _ChartSecondaryTextColor;
        /// <summary>
        /// Turned on by ShowVehicleReportByDate for any non-null date and turned off when the try
        /// block of LoadDashboard throws.
        /// </summary>
        private bool _IsShowForm;
        /// <summary>
        /// Name/value rows of the per-day vehicle card. ShowVehicleReportByDate swaps in a new
        /// collection on every call before filling it, so rows do not pile up across dates.
        /// </summary>
        private ObservableRangeCollection<SettingsItem> _VehicleItems;

        /// <summary>
        /// Like every property here except Colors, the setter raises OnPropertyChanged on each
        /// assignment, even when the new value equals the old one. Repeated writes in the loaders
        /// therefore each reach the bindings.
        /// </summary>
        public bool HasVehicle
        {
            get => _HasVehicle;
            set
            {
                _HasVehicle = value;
                OnPropertyChanged();
            }
        }
        public VehicleItem Vehicle
        {
            get => _Vehicle;
            set
            {
                _Vehicle = value;
                OnPropertyChanged();
            }
        }
        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get => _VehicleBag;
            set
            {
                _VehicleBag = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// In this class the loaders change the existing collection with Clear and Add rather than
        /// calling this setter. The collection then raises its own change events.
        /// </summary>
        public ObservableRangeCollection<ExpenseReportItem> SummaryData
        {
            get => _SummaryData;
            set
            {
                _SummaryData = value;
                OnPropertyChanged();
            }
        }
        public ObservableRangeCollection<ExpenseReportItem> ExpenseData
        {
            get => _ExpenseData;
            set
            {
                _ExpenseData = value;
                OnPropertyChanged();
            }
        }
        public ObservableRangeCollection<ExpenseReportItem> MaintenanceExpenseData
        {
            get => _MaintenanceExpenseData;
            set
            {
                _MaintenanceExpenseData = value;
                OnPropertyChanged();
            }
        }
        public ObservableRangeCollection<ExpenseReportItem> VehiclePartsExpenseData
        {
            get => _VehiclePartsExpenseData;
            set
            {
                _VehiclePartsExpenseData = value;
                OnPropertyChanged();
            }
        }
        public ObservableRangeCollection<ExpenseReportItem> VehicleWashExpenseData
        {
            get => _VehicleWashExpenseData;
            set
            {
                _VehicleWashExpenseData = value;
                OnPropertyChanged();
            }
        }
        public ObservableRangeCollection<ExpenseReportItem> VehiclePaymentExpenseData
        {
            get => _VehiclePaymentExpenseData;
            set
            {
                _VehiclePaymentExpenseData = value;
                OnPropertyChanged();
            }
        }
        public ObservableRangeCollection<ExpenseReportItem> RentalExpenseData
        {
            get => _RentalExpenseData;
            set
            {
                _RentalExpenseData = value;
                OnPropertyChanged();
            }
        }
        public ObservableRangeCollection<ExpenseReportItem> ParkingExpenseData
        {
            get => _ParkingExpenseData;
            set
            {
                _ParkingExpenseData = value;
                OnPropertyChanged();
            }
        }
        public ObservableRangeCollection<ExpenseReportItem> TollsExpenseData
        {
            get => _TollsExpenseData;
            set
            {
                _TollsExpenseData = value;
                OnPropertyChanged();
            }
        }
        public ObservableRangeCollection<ExpenseReportItem> OtherExpenseData
        {
            get => _OtherExpenseData;
            set
            {
                _OtherExpenseData = value;
                OnPropertyChanged();
            }
        }
        public bool IsShowForm
        {
            get => _IsShowForm;
            set
            {
                _IsShowForm = value;
                OnPropertyChanged();
            }
        }
        public string SerriesColor
        {
            get => _SerriesColor;
            set
            {
                _SerriesColor = value;
                OnPropertyChanged();
            }
        }
        public string ChartTextColor
        {
            get => _ChartTextColor;
            set
            {
                _ChartTextColor = value;
                OnPropertyChanged();
            }
        }
        public string ChartSecondaryTextColor
        {
            get => _ChartSecondaryTextColor;
            set
            {
                _ChartSecondaryTextColor = value;
                OnPropertyChanged();
            }
        }
        public string FuelFilterName
        {
            get => _FuelFilterName;
            set
            {
                _FuelFilterName = value;
                OnPropertyChanged();
            }
        }
        public string CurrentJobCaptionLabel
        {
            get => _CurrentJobCaptionLabel;
            set
            {
                _CurrentJobCaptionLabel = value;
                OnPropertyChanged();
            }
        }
        public string StartDateCaptionLabel
        {
            get => _StartDateCaptionLabel;
            set
            {
                _StartDateCaptionLabel = value;
                OnPropertyChanged();
            }
        }
        public DashboardItem Dashboard
        {
            get => _Dashboard;
            set
            {
                _Dashboard = value;
                OnPropertyChanged();
            }
        }
        public string Filter
        {
            get => _Filter;
            set
            {
                _Filter = value;
                OnPropertyChanged();
            }
        }
        public string FeedStatus
        {
            get => _FeedStatus;
            set
            {
                _FeedStatus = value;
                OnPropertyChanged();
            }
        }
        public bool IsShowSalaryHistory
        {
            get => _IsShowSalaryHistory;
            set
            {
                _IsShowSalaryHistory = value;
                OnPropertyChanged();
            }
        }
        public string Greetings
        {
            get => _Greetings;
            set
            {
                _Greetings = value;
                OnPropertyChanged();
            }
        }
        public string Message
        {
            get => _Message;
            set
            {
                _Message = value;
                OnPropertyChanged();
            }
        }
        public bool NoRecordsFound
        {
            get => _NoRecordsFound;
            set
            {
                _NoRecordsFound = value;
                OnPropertyChanged();
            }
        }
        public bool HasSummaryData
        {
            get => _HasSummaryData;
            set
            {
                _HasSummaryData = value;
                OnPropertyChanged();
            }
        }
        public string SelectedItemName
        {
            get => _SelectedItemName;
            set
            {
                _SelectedItemName = value;
                OnPropertyChanged();
            }
        }
        public int SelectedIndex
        {
            get => _SelectedIndex;
            set
            {
                _SelectedIndex = value;
                OnPropertyChanged();
            }
        }
        public double SelectedItemsPercentage
        {
            get => _SelectedItemsPercentage;
            set
            {
                _SelectedItemsPercentage = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Plain auto-property: assigning a new collection raises no change notification, unlike
        /// the other bindable properties.
        /// </summary>
        public ObservableCollection<Xamarin.Forms.Color> Colors { get; set; }
        public string FuelDateRageLabel
        {
            get => _FuelDateRageLabel;
            set
            {
                _FuelDateRageLabel = value;
                OnPropertyChanged();
            }
        }
        public string MaintenanceDateRageLabel
        {
            get => _MaintenanceDateRageLabel;
            set
            {
                _MaintenanceDateRageLabel = value;
                OnPropertyChanged();
            }
        }
        public string PaymentDateRageLabel
        {
            get => _PaymentDateRageLabel;
            set
            {
                _PaymentDateRageLabel = value;
                OnPropertyChanged();
            }
        }
        public string AutoPartsDateRageLabel
        {
            get => _AutoPartsDateRageLabel;
            set
            {
                _AutoPartsDateRageLabel = value;
                OnPropertyChanged();
            }
        }
        public string AutoWashDateRageLabel
        {
            get => _AutoWashDateRageLabel;
            set
            {
                _AutoWashDateRageLabel = value;
                OnPropertyChanged();
            }
        }
        public string RentalDateRageLabel
        {
            get => _RentalDateRageLabel;
            set
            {
                _RentalDateRageLabel = value;
                OnPropertyChanged();
            }
        }
        public string ParkingDateRageLabel
        {
            get => _ParkingDateRageLabel;
            set
            {
                _ParkingDateRageLabel = value;
                OnPropertyChanged();
            }
        }
        public string TollWayDateRageLabel
        {
            get => _TollWayDateRageLabel;
            set
            {
                _TollWayDateRageLabel = value;
                OnPropertyChanged();
            }
        }
        public string OtherDateRageLabel
        {
            get => _OtherDateRageLabel;
            set
            {
                _OtherDateRageLabel = value;
                OnPropertyChanged();
            }
        }
        public bool NeedsProfileImage
        {
            get => _NeedsProfileImage;
            set
            {
                _NeedsProfileImage = value;
                OnPropertyChanged();
            }
        }
        public ObservableRangeCollection<SettingsItem> VehicleItems
        {
            get => _VehicleItems;
            set
            {
                _VehicleItems = value;
                OnPropertyChanged();
            }
        }
        public string VehicleImage
        {
            get => _VehicleImage;
            set
            {
                _VehicleImage = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Read-only access to the imageCommand field, so the same command instance is returned on
        /// every read.
        /// </summary>
        public ICommand ImageCommand => imageCommand;
        /// <summary>
        /// Returns the pickerCommand field under a public name that differs from the field's.
        /// </summary>
        public ICommand SelectedProviderChanged => pickerCommand;
        /// <summary>
        /// Only stores its two dependencies. Nothing is read until LoadOnAppearing or
        /// ShowReportOfDate is called, and the agent must be non-null before either runs.
        /// </summary>
        public DashboardPageViewModel(IDashboardAgent DashboardAgent, INavigation navigation)
        {
            _Navigation = navigation;
            _DashboardAgent = DashboardAgent;
        }
        /// <summary>
        /// Shows the card for the vehicle used on the boxed DateTime in r. It replaces
        /// VehicleItems, sets Message and clears VehicleImage at once, then queues the agent lookup
        /// and row building on the main thread. Only the queued lambda awaits, so the method
        /// returns after queuing. A null r leaves just the new empty VehicleItems, and an r that is
        /// not a DateTime makes the unboxing casts throw.
        /// </summary>
        private async void ShowVehicleReportByDate(object r)
        {
            // Replaced before the null check, so even a null date clears the previous card.
            VehicleItems = new ObservableRangeCollection<SettingsItem>();
            if (r != null)
            {
                var b = "";
                // Day, month and year are joined with dashes and no zero padding: day 5 of month 3
                // gives '5-3-' followed by the four-digit year.
                b += "Displaying report for vehicle used on " + ((DateTime)r).Day + "-" + ((DateTime)r).Month + "-" + ((DateTime)r).Year;
                Message = b;
                // Cleared so the earlier vehicle's picture is not shown while the lookup runs. If
                // the media service returns no images, it stays empty.
                VehicleImage = "";
                // Everything inside runs as queued work on the main thread, where the bound
                // collection and properties are changed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Only a date other than DateTime.MinValue triggers the lookup. MinValue goes
                    // straight to the single error row in the else branch.
                    if (((DateTime)r).Date != DateTime.MinValue)
                    {
                        NeedsProfileImage = false;
                        HasVehicle = true;
                        // The result carries the vehicle plus the expense details. When
                        // result.Vehicle is null, each vehicle row below shows '--'.
                        var result = await _DashboardAgent.GetExpenseByDateNavigationToDashboard((DateTime)r);
                        var v = result.Vehicle;

                        // Fourteen rows, MAKE through ADDED BY, are added in this fixed order, and
                        // the collection keeps that order. JOB and AMOUNT may follow, so the card
                        // holds 14 to 16 rows.
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "MAKE",
                            Value = v != null ? v.Make : "--"
                        });
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "MODEL",
                            Value = v != null ? v.Model : "--"
                        });
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "LICENSE",
                            Value = v != null ? v.LicensePlat : "--"
                        });
                        // ToShortDateString formats with the current culture, so the same purchase
                        // date reads differently under different regional settings.
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "DATE PURCHASED",
                            Value = v != null ? v.DatePurchased.ToShortDateString() : "--"
                        });
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "ENGINE NO.",
                            Value = v != null ? v.EngineNumber : "--"
                        });
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "MILEAGE",
                            Value = v != null ? v.Mileage.ToString() : "--"
                        });
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "OFFICIAL RECEIPT",
                            Value = v != null ? v.OfficialReceipt : "--"
                        });
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "ODOMETER READING",
                            Value = v != null ? v.OdometerReading : "--"
                        });
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "PROVIDER",
                            Value = v != null ? v.ProviderName : "--"
                        });
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "PLAN NO.",
                            Value = v != null ? v.PlanNumber : "--"
                        });
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "REGISTERED OWNER",
                            Value = v != null ? v.RegisteredOwner : "--"
                        });
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "SERIAL NO.",
                            Value = v != null ? v.SerialNumber : "--"
                        });
                        // Filled from the requested day rather than from the record, so it appears
                        // even when the vehicle is null.
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "DATE",
                            Value = ((DateTime)r).ToShortDateString()
                        });
                        // r was checked for null before the work was queued, so this row takes
                        // result.AddedBy.
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "ADDED BY",
                            Value = r != null ? result.AddedBy : "--"
                        });
                        // Added only when the record names a job. A null or empty name leaves the
                        // row out instead of showing '--'.
                        if (!string.IsNullOrEmpty(result.VehicleJobName))
                        {
                            VehicleItems.Add(new SettingsItem()
                            {
                                Name = "JOB",
                                Value = result.VehicleJobName
                            });
                        }
                        // Amount arrives as text and is shown as it is, without number formatting.
                        // A null or empty amount adds no row.
                        if (!string.IsNullOrEmpty(result.Amount))
                        {
                            VehicleItems.Add(new SettingsItem()
                            {
                                Name = "AMOUNT",
                                Value = result.Amount
                            });
                        }
                        // Images are looked up only when the record has a vehicle, and a new
                        // LocalMediaService is created for each lookup.
                        if (v != null)
                        {
                            var service = new LocalMediaService();
                            var data = await service.Execute(v);
                            if (data.Count > 0)
                            {
                                // Picks the first image flagged IsProfileImage. When the list has
                                // images but none is flagged, the ?. operator leaves VehicleImage
                                // null rather than empty.
                                VehicleImage = data.Where(item => item.IsProfileImage).FirstOrDefault()?.ImagePath;
                            }
                        }
                    }
                    else
                    {
                        // For the MinValue date the card switches to its no-vehicle state and
                        // lists one ERROR row that quotes the date.
                        HasVehicle = false;
                        NeedsProfileImage = true;
                        VehicleItems.Add(new SettingsItem()
                        {
                            Name = "ERROR",
                            Value = "No vehicle expense in " + ((DateTime)r).ToShortDateString()
                        });
                    }
                });
                // Set once the work is queued, without waiting for it, so the form can be visible
                // while rows are still being added.
                IsShowForm = true;
            }
        }
        /// <summary>
        /// Creates each per-category collection that is still null and keeps existing ones with
        /// their rows. It writes the backing fields, not the properties, so no change notification
        /// is raised for the new instances. LoadDashboard calls it first so that SummaryData.Clear
        /// and Add do not run against null.
        /// </summary>
        private void EnsureCollectionsAreHydrated()
        {
            if (_SummaryData is null) { _SummaryData = new ObservableRangeCollection<ExpenseReportItem>(); }
            if (_ExpenseData is null) { _ExpenseData = new ObservableRangeCollection<ExpenseReportItem>(); }
            if (_MaintenanceExpenseData is null) { _MaintenanceExpenseData = new ObservableRangeCollection<ExpenseReportItem>(); }
            if (_VehiclePartsExpenseData is null) { _VehiclePartsExpenseData = new ObservableRangeCollection<ExpenseReportItem>(); }
            if (_VehicleWashExpenseData is null) { _VehicleWashExpenseData = new ObservableRangeCollection<ExpenseReportItem>(); }
            if (_VehiclePaymentExpenseData is null) { _VehiclePaymentExpenseData = new ObservableRangeCollection<ExpenseReportItem>(); }
            if (_RentalExpenseData is null) { _RentalExpenseData = new ObservableRangeCollection<ExpenseReportItem>(); }
            if (_ParkingExpenseData is null) { _ParkingExpenseData = new ObservableRangeCollection<ExpenseReportItem>(); }
            if (_TollsExpenseData is null) { _TollsExpenseData = new ObservableRangeCollection<ExpenseReportItem>(); }
            if (_OtherExpenseData is null) { _OtherExpenseData = new ObservableRangeCollection<ExpenseReportItem>(); }
        }
        /// <summary>
        /// Queues a lookup of the selected vehicle's images on the main thread and shows the first
        /// image the agent returns. Vehicle and VehicleBag are read when the queued work runs. An
        /// empty or null VehicleBag, or an empty image list, leaves VehicleImage as it was.
        /// </summary>
        private void ConfigureVehicleProfileImage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (VehicleBag != null && VehicleBag.Count > 0)
                {
                    /* prepare vehicle profile image */
                    var profile = await _DashboardAgent.GetVehicleProfileImage(Vehicle);
                    if (profile.Count > 0)
                    {
                        // Takes element 0 of the agent's list as it is, with no IsProfileImage
                        // check.
                        VehicleImage = profile.AsReadOnly()[0].ImagePath;
                    }
                }
            });
        }
        /// <summary>
        /// Appends one chart row per preference to bag. Each row is the sum of the given expenses
        /// whose ExpenseType equals that preference's PreferenceType and whose ExpenseDate falls in
        /// the period chosen by reportType, counted from DateTime.Now. Amounts are strings parsed
        /// with decimal.Parse under the current culture, so one unparsable amount throws and ends
        /// the call, leaving earlier rows in bag. preferences must hold at least one item, because
        /// the first one's PreferenceType is read before the loop.
        /// </summary>
        private void GetReport(IEnumerable<Expense> expenses, IEnumerable<Preference> preferences, int reportType, ObservableRangeCollection<ExpenseReportItem> bag)
        {
            // Read once from the first preference and used to build the row names for every
            // preference in the loop.
            var _PreferenceType = preferences.FirstOrDefault().PreferenceType;
            // A reportType matching none of the four cases adds no rows, but the total at the end
            // is still computed.
            switch (reportType)
            {
                case PreferenceHelper.Quarterly:
                    {
                        DateTime now = DateTime.Now;
                        // The quarter comes from the current month. Months 1 to 3 sum from January
                        // 1, months 4 to 6 from April 1, months 7 to 9 from July 1 and months 10
                        // to 12 from October 1. Each window is capped at the last day of the
                        // quarter's final month.
                        switch (now.Month)
                        {
                            case 1:
                            case 2:
                            case 3:
                                {
                                    foreach (var item in preferences)
                                    {
                                        var total = expenses.Where(expense => expense.ExpenseType == item.PreferenceType
                                        && (expense.ExpenseDate >= new DateTime(now.Year, 1, 1) && expense.ExpenseDate <= new DateTime(now.Year, 3, DateTime.DaysInMonth(now.Year, 7)))).Sum(v => decimal.Parse(v.Amount));
                                        // The row name comes from _PreferenceType, taken from the
                                        // first preference, while the total comes from item. The
                                        // conditional covers the whole concatenation, so the
                                        // ParkingAmount case yields the literal alone, and any
                                        // other type yields its enum name, a space and the total.
                                        // The color comes from Color.GetRandom for each row.
                                        bag.Add(new ExpenseReportItem { Name = (PreferenceHelper.PreferenceType)_PreferenceType == PreferenceHelper.PreferenceType.ParkingAmount ? "Paring" : ((PreferenceHelper.PreferenceType)_PreferenceType).ToString() + " " + total.ToString(), Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                                    }
                                    break;
                                }
                            case 4:
                            case 5:
                            case 6:
                                {
                                    foreach (var item in preferences)
                                    {
                                        // Example: in month 5 the window runs from April 1 to June
                                        // 30 of the current year. Two expenses of '20.50' and
                                        // '9.50' in May sum to 30.00 for a preference of the same
                                        // type.
                                        var total = expenses.Where(expense => expense.ExpenseType == item.PreferenceType
                                        && (expense.ExpenseDate >= new DateTime(now.Year, 4, 1) && expense.ExpenseDate <= new DateTime(now.Year, 6, DateTime.DaysInMonth(now.Year, 4)))).Sum(v => decimal.Parse(v.Amount));
                                        bag.Add(new ExpenseReportItem { Name = (PreferenceHelper.PreferenceType)_PreferenceType == PreferenceHelper.PreferenceType.ParkingAmount ? "Paring" : ((PreferenceHelper.PreferenceType)_PreferenceType).ToString() + " " + total.ToString(), Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                                    }
                                    break;
                                }
                            case 7:
                            case 8:
                            case 9:
                                {
                                    foreach (var item in preferences)
                                    {
                                        var total = expenses.Where(expense => expense.ExpenseType == item.PreferenceType
                                        && (expense.ExpenseDate >= new DateTime(now.Year, 7, 1) && expense.ExpenseDate <= new DateTime(now.Year, 9, DateTime.DaysInMonth(now.Year, 9)))).Sum(v => decimal.Parse(v.Amount));
                                        bag.Add(new ExpenseReportItem { Name = (PreferenceHelper.PreferenceType)_PreferenceType == PreferenceHelper.PreferenceType.ParkingAmount ? "Paring" : ((PreferenceHelper.PreferenceType)_PreferenceType).ToString() + " " + total.ToString(), Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                                    }
                                    break;
                                }
                            case 10:
                            case 11:
                            case 12:
                                {
                                    foreach (var item in preferences)
                                    {
                                        var total = expenses.Where(expense => expense.ExpenseType == item.PreferenceType
                                        && (expense.ExpenseDate >= new DateTime(now.Year, 10, 1) && expense.ExpenseDate <= new DateTime(now.Year, 12, DateTime.DaysInMonth(now.Year, 12)))).Sum(v => decimal.Parse(v.Amount));
                                        bag.Add(new ExpenseReportItem { Name = (PreferenceHelper.PreferenceType)_PreferenceType == PreferenceHelper.PreferenceType.ParkingAmount ? "Paring" : ((PreferenceHelper.PreferenceType)_PreferenceType).ToString() + " " + total.ToString(), Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                case PreferenceHelper.Monthly:
                    {
                        DateTime now = DateTime.Now;
                        foreach (var item in preferences)
                        {
                            // Monthly window: from day 1 of the current month to its last day,
                            // with DaysInMonth accounting for leap years. In a leap year, month 2
                            // ends on day 29.
                            var total = expenses.Where(expense => expense.ExpenseType == item.PreferenceType
                            && (expense.ExpenseDate >= new DateTime(now.Year, now.Month, 1) && expense.ExpenseDate <= new DateTime(now.Year, now.Month, DateTime.DaysInMonth(now.Year, now.Month)))).Sum(v => decimal.Parse(v.Amount));
                            bag.Add(new ExpenseReportItem { Name = (PreferenceHelper.PreferenceType)_PreferenceType == PreferenceHelper.PreferenceType.ParkingAmount ? "Paring" : ((PreferenceHelper.PreferenceType)_PreferenceType).ToString() + " " + total.ToString(), Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                        }
                        break;
                    }
                case PreferenceHelper.Weekly:
                    {
                        DateTime now = DateTime.Now;
                        foreach (var item in preferences)
                        {
                            // Weekly window: from the Monday that the StartOfWeek helper returns
                            // for now up to six days after it. The helper sits inside the
                            // predicate, so it is called again for each expense tested.
                            var total = expenses.Where(expense => expense.ExpenseType == item.PreferenceType
                            && (expense.ExpenseDate >= now.StartOfWeek(DayOfWeek.Monday) && expense.ExpenseDate <= now.StartOfWeek(DayOfWeek.Monday).AddDays(6))).Sum(v => decimal.Parse(v.Amount));
                            bag.Add(new ExpenseReportItem { Name = (PreferenceHelper.PreferenceType)_PreferenceType == PreferenceHelper.PreferenceType.ParkingAmount ? "Paring" : ((PreferenceHelper.PreferenceType)_PreferenceType).ToString() + " " + total.ToString(), Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                        }
                        break;
                    }
                case PreferenceHelper.Yearly:
                    {
                        DateTime now = DateTime.Now;
                        foreach (var item in preferences)
                        {
                            // Yearly keeps every expense whose ExpenseDate year equals the current
                            // year, with no day or time bound.
                            var total = expenses.Where(expense => expense.ExpenseType == item.PreferenceType
                            && expense.ExpenseDate.Year == now.Year).Sum(v => decimal.Parse(v.Amount));
                            bag.Add(new ExpenseReportItem { Name = (PreferenceHelper.PreferenceType)_PreferenceType == PreferenceHelper.PreferenceType.ParkingAmount ? "Paring" : ((PreferenceHelper.PreferenceType)_PreferenceType).ToString() + " " + total.ToString(), Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                        }
                        break;
                    }
            }
            // Sums every row now in bag, including rows appended by earlier calls during the same
            // load, because bag is the shared SummaryData. The total is handed to
            // FormatterHelper.NumberFormat inside an anonymous object.
            var items = new
            {
                bag = bag.Sum(v => v.Value)
            };
            FormatterHelper.NumberFormat(items);
        }
        /// <summary>
        /// Variant without an expense list. For each preference it parses PreferenceValue into a
        /// ReportFilterItem for the row name and sums expenses straight from the database through
        /// the ObjectContext property, which opens a new context for each query. The queries filter
        /// on expense type and date only. One row is added per preference whose period case
        /// matches.
        /// </summary>
        private void GetReport(IEnumerable<Preference> preferences, int reportType, ObservableRangeCollection<ExpenseReportItem> bag)
        {
            foreach (var item in preferences)
            {
                // Parsed once per preference. Its Description becomes the row name for whichever
                // period case runs.
                var reportFilter = PreferenceHelper.ParsePreferenceValue(item.PreferenceValue);
                var _PreferenceType = item.PreferenceType;
                var _Filter = reportFilter;
                switch (reportType)
                {
                    case PreferenceHelper.Quarterly:
                        {
                            DateTime now = DateTime.Now;
                            switch (now.Month)
                            {
                                case 1:
                                case 2:
                                case 3:
                                    {
                                        // Same quarter windows as the other overload, but each
                                        // total is a fresh query through a new context.
                                        var total = ObjectContext.Expense.Where(expense => expense.ExpenseType == _PreferenceType
                                        && (expense.ExpenseDate >= new DateTime(now.Year, 1, 1) && expense.ExpenseDate <= new DateTime(now.Year, 3, DateTime.DaysInMonth(now.Year, 7)))).Sum(v => decimal.Parse(v.Amount));
                                        bag.Add(new ExpenseReportItem { Name = _Filter.Description, Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                                        break;
                                    }
                                case 4:
                                case 5:
                                case 6:
                                    {
                                        var total = ObjectContext.Expense.Where(expense => expense.ExpenseType == _PreferenceType
                                        && (expense.ExpenseDate >= new DateTime(now.Year, 4, 1) && expense.ExpenseDate <= new DateTime(now.Year, 6, DateTime.DaysInMonth(now.Year, 4)))).Sum(v => decimal.Parse(v.Amount));
                                        bag.Add(new ExpenseReportItem { Name = _Filter.Description, Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                                        break;
                                    }
                                case 7:
                                case 8:
                                case 9:
                                    {
                                        var total = ObjectContext.Expense.Where(expense => expense.ExpenseType == _PreferenceType
                                        && (expense.ExpenseDate >= new DateTime(now.Year, 7, 1) && expense.ExpenseDate <= new DateTime(now.Year, 9, DateTime.DaysInMonth(now.Year, 9)))).Sum(v => decimal.Parse(v.Amount));
                                        bag.Add(new ExpenseReportItem { Name = _Filter.Description, Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                                        break;
                                    }
                                case 10:
                                case 11:
                                case 12:
                                    {
                                        var total = ObjectContext.Expense.Where(expense => expense.ExpenseType == _PreferenceType
                                        && (expense.ExpenseDate >= new DateTime(now.Year, 10, 1) && expense.ExpenseDate <= new DateTime(now.Year, 12, DateTime.DaysInMonth(now.Year, 12)))).Sum(v => decimal.Parse(v.Amount));
                                        bag.Add(new ExpenseReportItem { Name = _Filter.Description, Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                                        break;
                                    }
                            }
                            break;
                        }
                    case PreferenceHelper.Monthly:
                        {
                            DateTime now = DateTime.Now;
                            var total = ObjectContext.Expense.Where(expense => expense.ExpenseType == _PreferenceType
                            && (expense.ExpenseDate >= new DateTime(now.Year, now.Month, 1) && expense.ExpenseDate <= new DateTime(now.Year, now.Month, DateTime.DaysInMonth(now.Year, now.Month)))).Sum(v => decimal.Parse(v.Amount));
                            bag.Add(new ExpenseReportItem { Name = _Filter.Description, Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                            break;
                        }
                    case PreferenceHelper.Weekly:
                        {
                            DateTime now = DateTime.Now;
                            var total = ObjectContext.Expense.Where(expense => expense.ExpenseType == _PreferenceType
                            && (expense.ExpenseDate >= now.StartOfWeek(DayOfWeek.Monday) && expense.ExpenseDate <= now.StartOfWeek(DayOfWeek.Monday).AddDays(6))).Sum(v => decimal.Parse(v.Amount));
                            bag.Add(new ExpenseReportItem { Name = _Filter.Description, Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                            break;
                        }
                    case PreferenceHelper.Yearly:
                        {
                            DateTime now = DateTime.Now;
                            var total = ObjectContext.Expense.Where(expense => expense.ExpenseType == _PreferenceType
                            && expense.ExpenseDate.Year == now.Year).Sum(v => decimal.Parse(v.Amount));
                            bag.Add(new ExpenseReportItem { Name = _Filter.Description, Value = total, Color = Jalvelix.Helpers.Color.GetRandom() });
                            break;
                        }
                }
            }
            var items = new
            {
                bag = bag.Sum(v => v.Value)
            };
            FormatterHelper.NumberFormat(items);
        }
        /// <summary>
        /// Adds one row per distinct PreferenceType. DistinctBy keeps the first preference of each
        /// type, and only that preference's DateFrom and DateTo bound the sum, inclusive at both
        /// ends. For two preferences of one type with different ranges, the second range plays no
        /// part.
        /// </summary>
        private void GetSummaryReport(IEnumerable<Expense> expenses, IEnumerable<Preference> preferences, ObservableRangeCollection<ExpenseReportItem> bag)
        {
            decimal itemExpenseTotal;
            foreach (var item in preferences.DistinctBy(v => v.PreferenceType))
            {
                var _PreferenceType = item.PreferenceType;
                // Filters on DatePurchased, not ExpenseDate, so an expense purchased inside the
                // range counts whatever its ExpenseDate is.
                itemExpenseTotal = expenses.Where(expense => expense.ExpenseType == _PreferenceType
                    && expense.DatePurchased >= item.DateFrom
                    && expense.DatePurchased <= item.DateTo).Sum(v => decimal.Parse(v.Amount));
                // The row name is the enum name of the type passed through
                // FormatterHelper.BreakCapitalTextCrect, and each row's color comes from
                // Color.GetRandom.
                bag.Add(new ExpenseReportItem { Name = FormatterHelper.BreakCapitalTextCrect(((PreferenceHelper.PreferenceType)item.PreferenceType).ToString()), Value = (decimal)itemExpenseTotal, Color = Jalvelix.Helpers.Color.GetRandom() });
            }
        }
        /// <summary>
        /// Copies three colors from the application resources into the chart properties. The
        /// resource keys are chosen by Device.RuntimePlatform, with fixed fallback strings when a
        /// key is absent. Any exception, such as the null reference from an unset
        /// Application.Current, is written to the debug output, and the properties keep whatever
        /// they held.
        /// </summary>
        private void SetupChartStyle()
        {
            try
            {
                switch (Device.RuntimePlatform)
                {
                    // Android takes the series color from the SerriesColor resource and the
                    // secondary color from SecondaryTextColorDark.
                    case Device.Android:
                        {
                            if (Application.Current.Resources.TryGetValue("SerriesColor", out object primarySerriesColor))
                            {
                                SerriesColor = primarySerriesColor.ToString();
                            }
                            else
                            {
                                // Used when the theme does not define the key; each of the three
                                // lookups falls back on its own.
                                SerriesColor = "#D9EAEC";
                            }

                            if (Application.Current.Resources.TryGetValue("SecondaryTextColor", out object primaryTextColor))
                            {
                                ChartTextColor = primaryTextColor.ToString();
                            }
                            else
                            {
                                ChartTextColor = "#000000";
                            }

                            if (Application.Current.Resources.TryGetValue("SecondaryTextColorDark", out object secondaryTextColor))
                            {
                                ChartSecondaryTextColor = secondaryTextColor.ToString();
                            }
                            else
                            {
                                ChartSecondaryTextColor = "#000000";
                            }

                            break;
                        }
                    // iOS takes the series color from PrimaryColor and reads SecondaryTextColor
                    // for both text colors, so the two text properties end up equal.
                    case Device.iOS:
                        {
                            if (Application.Current.Resources.TryGetValue("PrimaryColor", out object primarySerriesColor))
                            {
                                SerriesColor = primarySerriesColor.ToString();
                            }
                            else
                            {
                                SerriesColor = "#D9EAEC";
                            }

                            if (Application.Current.Resources.TryGetValue("SecondaryTextColor", out object primaryTextColor))
                            {
                                ChartTextColor = primaryTextColor.ToString();
                            }
                            else
                            {
                                ChartTextColor = "#000000";
                            }

                            if (Application.Current.Resources.TryGetValue("SecondaryTextColor", out object secondaryTextColor))
                            {
                                ChartSecondaryTextColor = secondaryTextColor.ToString();
                            }
                            else
                            {
                                ChartSecondaryTextColor = "#000000";
                            }

                            break;
                        }
                    // Other platforms use PrimaryColor for the series and SecondaryTextColorDark
                    // for the secondary text color.
                    default:
                        {
                            if (Application.Current.Resources.TryGetValue("PrimaryColor", out object primarySerriesColor))
                            {
                                SerriesColor = primarySerriesColor.ToString();
                            }
                            else
                            {
                                SerriesColor = "#D9EAEC";
                            }

                            if (Application.Current.Resources.TryGetValue("SecondaryTextColor", out object primaryTextColor))
                            {
                                ChartTextColor = primaryTextColor.ToString();
                            }
                            else
                            {
                                ChartTextColor = "#000000";
                            }

                            if (Application.Current.Resources.TryGetValue("SecondaryTextColorDark", out object secondaryTextColor))
                            {
                                ChartSecondaryTextColor = secondaryTextColor.ToString();
                            }
                            else
                            {
                                ChartSecondaryTextColor = "#000000";
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Writes one caption to all nine date-range properties, chosen by reportType. The case {}
        /// when guards work as a chain of if tests: {} matches any value of reportType, and the
        /// first true guard wins. A reportType matching no guard leaves every caption as it was.
        /// bag supplies the dates only for MostFrequent and Advance; the other cases build the
        /// caption from DateTime.Now.
        /// </summary>
        private void GetDateRangeLabel(int reportType, IOrderedEnumerable<DateTime> bag, IEnumerable<Expense> expenseBag)
        {
            switch (reportType)
            {
                case {} when reportType == PreferenceHelper.Yearly:
                    {
                        var year = "this year";
                        FuelDateRageLabel = year;
                        MaintenanceDateRageLabel = year;
                        PaymentDateRageLabel = year;
                        AutoPartsDateRageLabel = year;
                        AutoWashDateRageLabel = year;
                        RentalDateRageLabel = year;
                        ParkingDateRageLabel = year;
                        TollWayDateRageLabel = year;
                        OtherDateRageLabel = year;
                        break;
                    }
                case {} when reportType == PreferenceHelper.Quarterly:
                    {
                        var year = "this year quarter";
                        FuelDateRageLabel = year;
                        MaintenanceDateRageLabel = year;
                        PaymentDateRageLabel = year;
                        AutoPartsDateRageLabel = year;
                        AutoWashDateRageLabel = year;
                        RentalDateRageLabel = year;
                        ParkingDateRageLabel = year;
                        TollWayDateRageLabel = year;
                        OtherDateRageLabel = year;
                        break;
                    }
                case {} when reportType == PreferenceHelper.Monthly:
                    {
                        DateTime now = DateTime.Now;
                        // The month name comes from the MMMM format in the current culture, so
                        // month 3 in an English culture reads 'this March' followed by the year.
                        var month = "this " + string.Format("{0:MMMM}", now) + " " + now.Year;
                        FuelDateRageLabel = month;
                        MaintenanceDateRageLabel = month;
                        PaymentDateRageLabel = month;
                        AutoPartsDateRageLabel = month;
                        AutoWashDateRageLabel = month;
                        RentalDateRageLabel = month;
                        ParkingDateRageLabel = month;
                        TollWayDateRageLabel = month;
                        OtherDateRageLabel = month;
                        break;
                    }
                case {} when reportType == PreferenceHelper.Weekly:
                    {
                        DateTime Now = DateTime.Now;
                        // Short dates of the week's Monday and of the day six days later,
                        // formatted in the current culture.
                        var month = Now.StartOfWeek(DayOfWeek.Monday).ToShortDateString() + " - " + Now.StartOfWeek(DayOfWeek.Monday).AddDays(6).ToShortDateString();
                        FuelDateRageLabel = month;
                        MaintenanceDateRageLabel = month;
                        PaymentDateRageLabel = month;
                        AutoPartsDateRageLabel = month;
                        AutoWashDateRageLabel = month;
                        RentalDateRageLabel = month;
                        ParkingDateRageLabel = month;
                        TollWayDateRageLabel = month;
                        OtherDateRageLabel = month;
                        break;
                    }
                case {} when reportType == PreferenceHelper.MostFrequent:
                    {
                        var month = bag.FirstOrDefault(); // should be the first or last respectively (see. GetMostFrequentDateRange)
                        // The caption is the first element, a dash, then the last element, so its
                        // direction follows the caller's sort. The ascending input from the
                        // MostFrequent branch gives earliest to latest. An empty bag gives
                        // default(DateTime) at both ends, formatted as the minimum date.
                        FuelDateRageLabel = month.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        MaintenanceDateRageLabel = month.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        PaymentDateRageLabel = month.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        AutoPartsDateRageLabel = month.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        AutoWashDateRageLabel = month.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        RentalDateRageLabel = month.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        ParkingDateRageLabel = month.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        TollWayDateRageLabel = month.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        OtherDateRageLabel = month.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        break;
                    }
                case {} when reportType == PreferenceHelper.Advance:
                    {
                        // An empty bag puts today at the start, but the end still comes from
                        // LastOrDefault and shows the minimum date. With the descending input from
                        // the Advance branch, the start is the newest date and the end the oldest.
                        var firstOrDefault = !bag.Any() ? DateTime.Now : bag.FirstOrDefault();
                        FuelDateRageLabel = firstOrDefault.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        MaintenanceDateRageLabel = firstOrDefault.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        PaymentDateRageLabel = firstOrDefault.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        AutoPartsDateRageLabel = firstOrDefault.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        AutoWashDateRageLabel = firstOrDefault.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        RentalDateRageLabel = firstOrDefault.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        ParkingDateRageLabel = firstOrDefault.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        TollWayDateRageLabel = firstOrDefault.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        OtherDateRageLabel = firstOrDefault.ToShortDateString() + " - " + bag.LastOrDefault().ToShortDateString();
                        break;
                    }
            }
        }
        /// <summary>
        /// Reads every vehicle without change tracking through a new context, wraps each in a
        /// VehicleItem and stores them in _VehicleBag, then queues the image lookup. A vehicle is
        /// picked only while Vehicle is null. A second call therefore keeps the earlier Vehicle
        /// instance, even though the list now holds new VehicleItem objects.
        /// </summary>
        public void GetPrimaryVehicleOnly()
        {
            _VehicleBag = new ObservableRangeCollection<VehicleItem>(ObjectContext.Vehicle.AsNoTracking().Select(vehicle => new VehicleItem(vehicle)));
            ConfigureVehicleProfileImage();

            // set selected item 1 as primary
            if (Vehicle == null && VehicleBag.Count > 0)
            {
                // Finds the item whose ID equals that of element 0. Element 0 itself matches, so
                // this selects the first vehicle in query order.
                Vehicle = _VehicleBag.Where(s => s.ID == VehicleBag[0].ID).FirstOrDefault();
            }
        }
        /// <summary>
        /// Builds the chart and captions for Vehicle. It is marked async but contains no await, so
        /// it runs to the end before returning. Nothing happens without vehicles. When the vehicle
        /// has no preferences of types 1 to 13, SummaryData is neither cleared nor refilled. The
        /// DashboardItem is fetched in either case, even after a failure in the try block.
        /// </summary>
        private async void LoadDashboard()
        {
            // Must come before the SummaryData access below, which would otherwise be null on the
            // first load.
            EnsureCollectionsAreHydrated();
            if (VehicleBag != null && VehicleBag.Count > 0)
            {
                SetupChartStyle();

                // Used only to check that some preference of types 1 to 13 exists for the vehicle.
                // The lists used for reporting are fetched again below with other conditions.
                var preferences = new ObservableRangeCollection<Preference>(_DashboardAgent.GetDashboardPreferences(prefs => prefs.VehicleId == Vehicle.ID && (prefs.PreferenceType >= 1 && prefs.PreferenceType <= 13)));

                try
                {
                    if (preferences.Count > 0)
                    {
                        IEnumerable<Expense> expenses = null;
                        // Cleared once per load, before any branch appends. Rows from several
                        // active preferences coexist, but none carry over from the previous load.
                        SummaryData.Clear();
                        // ToList materializes the active preferences once, because both loops
                        // below walk them.
                        IEnumerable<Preference> activePreferences = _DashboardAgent.GetDashboardPreferences(prefs => prefs.VehicleId == Vehicle.ID && prefs.IsActive == true).ToList();
                        // Sets FuelFilterName from the first active preference only: the break
                        // after the switch ends the loop after one pass, whichever case matched.
                        foreach (var activePreference in activePreferences)
                        {
                            var now = DateTime.Now;
                            switch (activePreference.PreferenceValue)
                            {
                                // Each guard compares the full PreferenceValue with the value
                                // PreferenceHelper gives for a report type. A value matching none
                                // of the four leaves FuelFilterName unchanged.
                                case {} when activePreference.PreferenceValue.Equals(PreferenceHelper.GetPreferenceValue(PreferenceHelper.Advance)):
                                    {
                                        if (!NoRecordsFound)
                                        {
                                            FuelFilterName = FormatterHelper.ExtractDescriptionOnly(PreferenceHelper.GetPreferenceValue(PreferenceHelper.Advance));
                                        }
                                        else
                                        {
                                            FuelFilterName = FormatterHelper.ExtractDescriptionOnly(PreferenceHelper.GetPreferenceValue(PreferenceHelper.Advance)) + " (No records in current date range)";
                                        }
                                        break;
                                    }
                                case {} when activePreference.PreferenceValue.Equals(PreferenceHelper.GetPreferenceValue(PreferenceHelper.Monthly)):
                                    {
                                        now = DateTime.Now;
                                        if (!NoRecordsFound)
                                        {
                                            // The month name comes from
                                            // DateTimeFormatInfo.CurrentInfo, so the caption
                                            // follows the device culture. Month 3 in English gives
                                            // the description, then '(March', the year and ')'.
                                            FuelFilterName = FormatterHelper.ExtractDescriptionOnly(PreferenceHelper.GetPreferenceValue(PreferenceHelper.Monthly)) + " (" + DateTimeFormatInfo.CurrentInfo.GetMonthName(now.Month) + " " + now.Year + ")";
                                        }
                                        else
                                        {
                                            FuelFilterName = FormatterHelper.ExtractDescriptionOnly(PreferenceHelper.GetPreferenceValue(PreferenceHelper.Monthly)) + " " + DateTimeFormatInfo.CurrentInfo.GetMonthName(now.Month) + " " + now.Year + " (No records in current date range)";
                                        }
                                        break;
                                    }
                                case {} when activePreference.PreferenceValue.Equals(PreferenceHelper.GetPreferenceValue(PreferenceHelper.MostFrequent)):
                                    {
                                        if (!NoRecordsFound)
                                        {
                                            FuelFilterName = FormatterHelper.ExtractDescriptionOnly(PreferenceHelper.GetPreferenceValue(PreferenceHelper.MostFrequent));
                                        }
                                        else
                                        {
                                            FuelFilterName = FormatterHelper.ExtractDescriptionOnly(PreferenceHelper.GetPreferenceValue(PreferenceHelper.MostFrequent)) + " (No records in current date range)";
                                        }
                                        break;
                                    }
                                case {} when activePreference.PreferenceValue.Equals(PreferenceHelper.GetPreferenceValue(PreferenceHelper.CalendarDate)):
                                    {
                                        if (!NoRecordsFound)
                                        {
                                            // The stored DateRange must hold two parts separated
                                            // by '|'. With fewer parts the index 1 throws, and the
                                            // catch turns that into a failed load. Both parts pass
                                            // through FormatterHelper.ConvertToLongDate for the
                                            // caption.
                                            var filterByDateRange = PreferenceHelper.GetPreferenceValue(PreferenceHelper.CalendarDate, "DateRange");
                                            var filterByDatePair = filterByDateRange.Split('|');
                                            var filterByDateFrom = FormatterHelper.ConvertToLongDate(filterByDatePair[0].ToString());
                                            var filterByDateTo = FormatterHelper.ConvertToLongDate(filterByDatePair[1].ToString());
                                            FuelFilterName = "Calendar filter " + "(" + filterByDateFrom + " to " + filterByDateTo + ")";
                                        }
                                        else
                                        {
                                            var filterByDateRange = PreferenceHelper.GetPreferenceValue(PreferenceHelper.CalendarDate, "DateRange");
                                            var filterByDatePair = filterByDateRange.Split('|');
                                            var filterByDateFrom = FormatterHelper.ConvertToLongDate(filterByDatePair[0].ToString());
                                            var filterByDateTo = FormatterHelper.ConvertToLongDate(filterByDatePair[1].ToString());
                                            FuelFilterName = "Calendar Filter " + "(" + filterByDateFrom + " to " + filterByDateTo + ")" + " (No records in current date range)";
                                        }
                                        break;
                                    }
                            }
                            break;
                        }

                        // Second pass: every active preference adds its rows to SummaryData and
                        // rewrites the date captions. When several preferences are active, the
                        // captions come from the last one that reaches GetDateRangeLabel.
                        foreach (var item in activePreferences)
                        {
                            int _PreferenceType;
                            ReportFilterItem _Filter;
                            switch (item.PreferenceValue)
                            {
                                case {} when item.PreferenceValue.Equals(PreferenceHelper.GetPreferenceValue(PreferenceHelper.Advance)):
                                    {
                                        var now = DateTime.Now;
                                        // Advance: all of the vehicle's expenses of types 1 to 13,
                                        // newest purchase first, with no date limit in the query.
                                        expenses = _DashboardAgent.GetExpenseRange(expense => expense.VehicleId == Vehicle.ID && (expense.ExpenseType >= 1
                                            && expense.ExpenseType <= 13)).OrderByDescending(v => v.DatePurchased);
                                        // The preference list keeps the vehicle's active
                                        // preferences of types 1 to 13 whose PreferenceValue
                                        // shares its first character with the Advance value.
                                        // Preferences are thus grouped by that leading character.
                                        GetReport(expenses,
                                            _DashboardAgent.GetDashboardPreferences(prefs => prefs.VehicleId == Vehicle.ID
                                            && prefs.PreferenceValue.Substring(0, 1) == PreferenceHelper.GetPreferenceValue(PreferenceHelper.Advance).Substring(0, 1) && prefs.IsActive == true
                                            && (prefs.PreferenceType >= 1 && prefs.PreferenceType <= 13)),
                                            PreferenceHelper.Advance,
                                            SummaryData);
                                        IOrderedEnumerable<DateTime> bag;
                                        // With NoRecordsFound set, the caption dates shrink to
                                        // expenses of the current Monday-to-Sunday week. Otherwise
                                        // every expense date is used, newest first.
                                        if (NoRecordsFound)
                                        {
                                            bag = expenses.Where(v => v.ExpenseDate >= now.StartOfWeek(DayOfWeek.Monday) && v.ExpenseDate <= now.StartOfWeek(DayOfWeek.Monday).AddDays(6)).Select(v => v.ExpenseDate).OrderByDescending(v => v);
                                        }
                                        else
                                        {
                                            bag = expenses.Select(v => v.ExpenseDate).OrderByDescending(v => v);
                                        }
                                        GetDateRangeLabel(PreferenceHelper.Advance, bag, expenses ?? new List<Expense>());
                                        break;
                                    }
                                case {} when item.PreferenceValue.Equals(PreferenceHelper.GetPreferenceValue(PreferenceHelper.Quarterly)):
                                    {
                                        var now = DateTime.Now;
                                        // Quarterly narrows the query to purchases made in the
                                        // current year, and GetReport then picks the current
                                        // quarter by ExpenseDate.
                                        expenses = _DashboardAgent.GetExpenseRange(expense => expense.VehicleId == Vehicle.ID && (expense.ExpenseType >= 1 && expense.ExpenseType <= 13) && (expense.DatePurchased.Year == now.Year)).OrderByDescending(v => v.DatePurchased);
                                        GetReport(expenses,
                                            _DashboardAgent.GetDashboardPreferences(prefs => prefs.VehicleId == Vehicle.ID
                                            && prefs.PreferenceValue.Substring(0, 1) == PreferenceHelper.GetPreferenceValue(PreferenceHelper.Quarterly).Substring(0, 1) && prefs.IsActive == true
                                            && (prefs.PreferenceType >= 1 && prefs.PreferenceType <= 13)),
                                            PreferenceHelper.Quarterly,
                                            SummaryData);

                                        IOrderedEnumerable<DateTime> bag;
                                        if (NoRecordsFound)
                                        {
                                            bag = expenses.Where(v => v.ExpenseDate >= now.StartOfWeek(DayOfWeek.Monday) && v.ExpenseDate <= now.StartOfWeek(DayOfWeek.Monday).AddDays(6)).Select(v => v.ExpenseDate).OrderByDescending(v => v);
                                        }
                                        else
                                        {
                                            bag = expenses.Select(v => v.ExpenseDate).OrderByDescending(v => v);
                                        }
                                        GetDateRangeLabel(PreferenceHelper.Quarterly, bag, expenses ?? new List<Expense>());
                                        break;
                                    }
                                case {} when item.PreferenceValue.Equals(PreferenceHelper.GetPreferenceValue(PreferenceHelper.Monthly)):
                                    {
                                        var now = DateTime.Now;
                                        // Monthly narrows the query to the current year and month
                                        // by DatePurchased, and GetReport filters again by
                                        // ExpenseDate within the month.
                                        expenses = _DashboardAgent.GetExpenseRange(expense => expense.VehicleId == Vehicle.ID && (expense.ExpenseType >= 1
                                            && expense.ExpenseType <= 13) && (expense.DatePurchased.Year == now.Year && expense.DatePurchased.Month == now.Month)).OrderByDescending(v => v.DatePurchased);
                                        GetReport(expenses,
                                            _DashboardAgent.GetDashboardPreferences(prefs => prefs.VehicleId == Vehicle.ID
                                            && prefs.PreferenceValue.Substring(0, 1) == PreferenceHelper.GetPreferenceValue(PreferenceHelper.Monthly).Substring(0, 1) && prefs.IsActive == true
                                            && (prefs.PreferenceType >= 1 && prefs.PreferenceType <= 13)),
                                            PreferenceHelper.Monthly,
                                            SummaryData);

                                        IOrderedEnumerable<DateTime> bag;
                                        if (NoRecordsFound)
                                        {
                                            bag = expenses.Where(v => v.ExpenseDate >= now.StartOfWeek(DayOfWeek.Monday) && v.ExpenseDate <= now.StartOfWeek(DayOfWeek.Monday).AddDays(6)).Select(v => v.ExpenseDate).OrderByDescending(v => v);
                                        }
                                        else
                                        {
                                            bag = expenses.Select(v => v.ExpenseDate).OrderByDescending(v => v);
                                        }
                                        GetDateRangeLabel(PreferenceHelper.Monthly, bag, expenses ?? new List<Expense>());
                                        break;
                                    }
                                case {} when item.PreferenceValue.Equals(PreferenceHelper.GetPreferenceValue(PreferenceHelper.Weekly)):
                                    {
                                        // A context owned by this branch and disposed at the end
                                        // of the using block. Both queries built on it are
                                        // enumerated inside the block: GetReport's directly, and
                                        // the caption dates inside GetDateRangeLabel.
                                        using (var db = new ObjectContext())
                                        {
                                            var now = DateTime.Now;
                                            // The query is passed as IEnumerable<Expense>, so the
                                            // Where and Sum in GetReport run in memory, and each
                                            // preference in the list runs the database query
                                            // again.
                                            GetReport(
                                                db.Expense.Where(v => v.VehicleId == Vehicle.ID && (v.ExpenseType >= 1 && v.ExpenseType <= 13) && v.ExpenseDate >= now.StartOfWeek(DayOfWeek.Monday) && v.ExpenseDate <= now.StartOfWeek(DayOfWeek.Monday).AddDays(6)),
                                                _DashboardAgent.GetDashboardPreferences(
                                                    prefs => prefs.VehicleId == Vehicle.ID &&
                                                    prefs.PreferenceValue.Substring(0, 1) == PreferenceHelper.GetPreferenceValue(PreferenceHelper.Weekly).Substring(0, 1) &&
                                                    prefs.IsActive == true &&
                                                    (prefs.PreferenceType >= 1 && prefs.PreferenceType <= 13)
                                                ),
                                                PreferenceHelper.Weekly,
                                                SummaryData
                                            );

                                            // AsEnumerable switches to in-memory LINQ, and the
                                            // sort is deferred. The dates are read only when
                                            // GetDateRangeLabel enumerates bag, which is why that
                                            // call stays inside the using block.
                                            var bag = db.Expense
                                                .Where(v => v.VehicleId == Vehicle.ID &&
                                                    (v.ExpenseType >= 1 && v.ExpenseType <= 13) &&
                                                    v.ExpenseDate >= now.StartOfWeek(DayOfWeek.Monday) && v.ExpenseDate <= now.StartOfWeek(DayOfWeek.Monday).AddDays(6))
                                                .AsEnumerable()
                                                .Select(v => v.ExpenseDate)
                                                .OrderByDescending(v => v);

                                            // This branch does not set expenses. It passes
                                            // whatever an earlier branch of this load assigned, or
                                            // an empty list.
                                            GetDateRangeLabel(PreferenceHelper.Weekly, bag, expenses ?? new List<Expense>());
                                        }
                                        break;
                                    }
                                case {} when item.PreferenceValue.Equals(PreferenceHelper.GetPreferenceValue(PreferenceHelper.Yearly)):
                                    {
                                        // Yearly follows the weekly pattern, with both queries
                                        // limited to the current year: the report query by
                                        // DatePurchased and the caption query by ExpenseDate.
                                        using (var db = new ObjectContext())
                                        {
                                            var now = DateTime.Now;
                                            GetReport(
                                                db.Expense
                                                .Where(
                                                    v => v.VehicleId == Vehicle.ID
                                                    && (v.ExpenseType >= 1 && v.ExpenseType <= 13)
                                                    && (v.DatePurchased.Year == now.Year)),
                                                    _DashboardAgent.GetDashboardPreferences(
                                                        prefs => prefs.VehicleId == Vehicle.ID &&
                                                            prefs.PreferenceValue.Substring(0, 1) == PreferenceHelper.GetPreferenceValue(PreferenceHelper.Yearly).Substring(0, 1) &&
                                                            prefs.IsActive == true &&
                                                            (prefs.PreferenceType >= 1 && prefs.PreferenceType <= 13)
                                                    ),
                                                    PreferenceHelper.Yearly,
                                                    SummaryData
                                                );

                                            var bag = db.Expense
                                                .Where(v => v.VehicleId == Vehicle.ID &&
                                                    (v.ExpenseType >= 1 && v.ExpenseType <= 13) &&
                                                    v.ExpenseDate.Year == now.Year)
                                                .AsEnumerable()
                                                .Select(v => v.ExpenseDate)
                                                .OrderByDescending(v => v);

                                            GetDateRangeLabel(PreferenceHelper.Yearly, bag, expenses ?? new List<Expense>());
                                        }
                                        break;
                                    }
                                case {} when item.PreferenceValue.Equals(PreferenceHelper.GetPreferenceValue(PreferenceHelper.MostFrequent)):
                                    {
                                        using (var db = new ObjectContext())
                                        {
                                            // fake the expenses by getting the top date
                                            // list of
                                            // expense
                                            var _MostFreqentDate = NoRecordsFound ? _DashboardAgent.GetMostFrequentDateRange(v => v.VehicleId == Vehicle.ID) : db.Expense.OrderByDescending(v => v.DatePurchased).FirstOrDefault();
                                            var now = DateTime.Now;

                                            var advancedFilterByDateRange = PreferenceHelper.GetPreferenceValue(PreferenceHelper.CalendarDate, "DateRange");
                                            // Skips this preference, not the whole load, when no
                                            // calendar DateRange is stored. The rows and captions
                                            // of this branch are then not produced.
                                            if (advancedFilterByDateRange == "") { continue; }

                                            var advancedFilterByDatePair = advancedFilterByDateRange.Split('|');
                                            var advancedFilterByDateFrom = advancedFilterByDatePair[0].ToString();
                                            var advancedFilterByDateTo = advancedFilterByDatePair[1].ToString();

                                            // Sums the vehicle's expenses dated from the start
                                            // point's DatePurchased up to now. The preferences
                                            // passed are those whose full PreferenceValue equals
                                            // the MostFrequent value, not only its first
                                            // character.
                                            GetReport(
                                                db.Expense.Where(v =>
                                                    v.VehicleId == Vehicle.ID &&
                                                    (v.ExpenseType >= 1 && v.ExpenseType <= 13) &&
                                                    v.ExpenseDate >= _MostFreqentDate.DatePurchased &&
                                                    v.ExpenseDate <= now),
                                                    _DashboardAgent.GetDashboardPreferences(
                                                        prefs => prefs.VehicleId == Vehicle.ID &&
                                                            prefs.PreferenceValue == PreferenceHelper.GetPreferenceValue(PreferenceHelper.MostFrequent) &&
                                                            prefs.IsActive == true &&
                                                            (prefs.PreferenceType >= 1 && prefs.PreferenceType <= 13)
                                                    ),
                                                    PreferenceHelper.MostFrequent,
                                                    SummaryData
                                            );

                                            // The caption dates come from the agent when
                                            // NoRecordsFound is set, and otherwise from the
                                            // Expense table with type and date conditions only.
                                            // Both are sorted ascending, so the caption reads
                                            // earliest to latest.
                                            var _Bag = NoRecordsFound ? _DashboardAgent.GetExpenseRange(v => v.ExpenseDate >= _MostFreqentDate.DatePurchased && v.ExpenseDate <= now)
                                                .Select(v => v.ExpenseDate)
                                                .OrderBy(v => v) : db.Expense
                                                .Where(v =>
                                                    (v.ExpenseType >= 1 && v.ExpenseType <= 13) &&
                                                    v.ExpenseDate >= _MostFreqentDate.DatePurchased &&
                                                    v.ExpenseDate <= now)
                                                .AsEnumerable()
                                                .Select(v => v.ExpenseDate)
                                                .OrderBy(v => v);

                                            GetDateRangeLabel(PreferenceHelper.MostFrequent, _Bag, expenses ?? new List<Expense>());
                                        }
                                        break;
                                    }
                                // This guard compares PreferenceValue without its first character,
                                // so any leading character followed by the CalendarDate text
                                // matches. The switch tests cases in order, so a value equal to
                                // one of the earlier report values is taken by that earlier case.
                                case var value when value.Substring(1) == PreferenceHelper.GetPreferenceValue(PreferenceHelper.CalendarDate, "CalendarDate"):
                                    {
                                        // getting data for
                                        // advance
                                        _PreferenceType = (int)item.PreferenceType;
                                        _Filter = PreferenceHelper.ParsePreferenceValue(item.PreferenceValue);

                                        var now = DateTime.Now;

                                        var advancedFilterByDateRange = PreferenceHelper.GetPreferenceValue(PreferenceHelper.CalendarDate, "DateRange");
                                        // As in the MostFrequent branch, an empty stored range
                                        // skips this preference.
                                        if (advancedFilterByDateRange == "") { continue; }

                                        var advancedFilterByDatePair = advancedFilterByDateRange.Split('|');
                                        // Both parts are later parsed with Convert.ToDateTime
                                        // under the current culture. A string in another format
                                        // throws into the outer catch.
                                        var advancedFilterByDateFrom = advancedFilterByDatePair[0].ToString();
                                        var advancedFilterByDateTo = advancedFilterByDatePair[1].ToString();

                                        // Two filters stack here. The query keeps this vehicle's
                                        // expenses of the preference's own type with ExpenseDate
                                        // in the stored range. GetSummaryReport then keeps those
                                        // whose DatePurchased lies within the preference's
                                        // DateFrom and DateTo. The preference list is narrowed to
                                        // this item's ID, so at most one row is added.
                                        GetSummaryReport(
                                            _DashboardAgent.GetExpenseRange(expense => expense.VehicleId == Vehicle.ID &&
                                                expense.ExpenseType == _PreferenceType &&
                                                (expense.ExpenseDate >= Convert.ToDateTime(advancedFilterByDateFrom) && expense.ExpenseDate <= Convert.ToDateTime(advancedFilterByDateTo))),
                                                _DashboardAgent.GetDashboardPreferences(prefs => prefs.VehicleId == Vehicle.ID
                                                    && prefs.ID == item.ID
                                                    && prefs.IsActive == true
                                                    && (prefs.PreferenceType >= 1 && prefs.PreferenceType <= 13)),
                                                    SummaryData
                                        );

                                        // Caption dates for the range, newest first. With
                                        // NoRecordsFound set they come from the agent for all
                                        // expenses; otherwise from the Expense table for this
                                        // preference's type.
                                        var expenseDates = NoRecordsFound ? _DashboardAgent.GetExpenseRange(v => v.ExpenseDate >= Convert.ToDateTime(advancedFilterByDateFrom) && v.ExpenseDate <= Convert.ToDateTime(advancedFilterByDateTo))
                                            .Select(v => v.ExpenseDate)
                                            .OrderByDescending(v => v) : ObjectContext.Expense
                                            .Where(v => v.ExpenseType == _PreferenceType
                                            && (v.ExpenseDate >= Convert.ToDateTime(advancedFilterByDateFrom) && v.ExpenseDate <= Convert.ToDateTime(advancedFilterByDateTo)))
                                            .AsEnumerable()
                                            .Select(v => v.ExpenseDate)
                                            .OrderByDescending(v => v);
                                        // OrderByDescending returns a sequence object even when
                                        // nothing matches, so this sets HasSummaryData to true. An
                                        // empty chart is handled after the loop.
                                        HasSummaryData = expenseDates != null;

                                        GetDateRangeLabel(PreferenceHelper.CalendarDate, expenseDates, expenses ?? new List<Expense>());
                                        break;
                                    }
                            }
                        }
                    }

                    // Checked after all branches, so the chart counts as empty only when no branch
                    // added a row.
                    if (SummaryData.Count == 0)
                    {
                        HasSummaryData = false;
                        Message = "No expenses yet";
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the branches above, such as an unparsable amount or date,
                    // hides the form and clears the message. Rows added before the failure stay in
                    // SummaryData, and the captions keep their last values.
                    IsShowForm = false;
                    Message = "";
                    System.Diagnostics.Debug.WriteLine(ex.Message);
                }

                // Fetched after the try block, so it runs even when building the chart failed.
                // Every filter limits the expenses to this vehicle and the current year. The
                // summary filter takes all types; each other filter selects one ExpenseType.
                Dashboard = _DashboardAgent.GetDashboardItem(
                        summary: sum => sum.Where(expense => expense.ExpenseDate.Year == DateTime.Now.Year
                            && expense.VehicleId == Vehicle.ID),
                        maintenance: exp => exp.Where(expense => expense.ExpenseType == (int)Enums.ExpenseType.Maintenance
                            && expense.ExpenseDate.Year == DateTime.Now.Year
                            && expense.VehicleId == Vehicle.ID),
                        fuel: fl => fl.Where(expense => expense.ExpenseType == (int)Enums.ExpenseType.Fuel
                            && expense.ExpenseDate.Year == DateTime.Now.Year
                            && expense.VehicleId == Vehicle.ID),
                        autopart: ap => ap.Where(expense => expense.ExpenseType == (int)Enums.ExpenseType.AutoParts // autopart only
                            && expense.ExpenseDate.Year == DateTime.Now.Year
                            && expense.VehicleId == Vehicle.ID),
                        autoWash: aw => aw.Where(expense => expense.ExpenseType == (int)Enums.ExpenseType.VehicleWash
                            && expense.VehicleId == Vehicle.ID // WASH
                            && expense.ExpenseDate.Year == DateTime.Now.Year),
                        rental: rt => rt.Where(expense => expense.ExpenseType == (int)Enums.ExpenseType.Rental
                            && expense.VehicleId == Vehicle.ID // Rental
                            && expense.ExpenseDate.Year == DateTime.Now.Year),
                        parking: pk => pk.Where(expense => expense.ExpenseType == (int)Enums.ExpenseType.Parking
                            && expense.VehicleId == Vehicle.ID // Parking
                            && expense.ExpenseDate.Year == DateTime.Now.Year),
                        tollway: tl => tl.Where(expense => expense.ExpenseType == (int)Enums.ExpenseType.Tolls
                            && expense.VehicleId == Vehicle.ID // Toll Way
                            && expense.ExpenseDate.Year == DateTime.Now.Year),
                        other: ot => ot.Where(expense => expense.ExpenseType == (int)Enums.ExpenseType.Other
                            && expense.VehicleId == Vehicle.ID // Other
                            && expense.ExpenseDate.Year == DateTime.Now.Year),
                        installment: ii => ii.Where(expense => expense.ExpenseType == (int)Enums.ExpenseType.LeasePayment
                            && expense.VehicleId == Vehicle.ID // Installment
                            && expense.ExpenseDate.Year == DateTime.Now.Year));

                // A DashboardCode of 1 hides the summary, whatever the chart branches set.
                if (Dashboard.DashboardCode == 1)
                {
                    HasSummaryData = false;
                }

                // Maintenance goes through Convert.ToInt32 before the comparison, so only a value
                // that converts to 1 or more shows the section.
                if (Convert.ToInt32(Dashboard.Maintenance) > 0)
                {
                    IsShowSalaryHistory = true;
                }
                else
                {
                    IsShowSalaryHistory = false;
                }
            }
        }
        /// <summary>
        /// Sends the PushMediaPage message through MessagingCenter, with the command parameter as
        /// the DashboardPage sender. Subscribers registered for that sender type, message name and
        /// Vehicle argument receive it. A parameter that is not a DashboardPage makes the cast
        /// throw. The work is synchronous, so the command returns a completed task.
        /// </summary>
        private ICommand imageCommand = new AsyncCommand<object>((object s) =>
        {
            // navigate to media page with selected vehicle
            MessagingCenter.Send<DashboardPage, Vehicle>((DashboardPage)s, "PushMediaPage", s as Vehicle);
            return Task.CompletedTask;
        });
        /// <summary>
        /// Forwards a selection change as the OnSelectedIndexChanged message. The parameter is cast
        /// to DashboardPage as sender and passed with as as the SelectionChangedEventArgs, so the
        /// same cast rule applies.
        /// </summary>
        private ICommand pickerCommand = new AsyncCommand<object>((object s) =>
        {
            MessagingCenter.Send<DashboardPage, SelectionChangedEventArgs>((DashboardPage)s, "OnSelectedIndexChanged", s as SelectionChangedEventArgs);
            return Task.CompletedTask;
        });

        #region Loader

        /// <summary>
        /// The database as the dashboard reads it: a new context at each read.
        /// </summary>
        ObjectContext ObjectContext => new ObjectContext();

        /// <summary>
        /// The page appearing: the vehicles, then the dashboard of the first (its totals, its card and its image).
        /// </summary>
        public void LoadOnAppearing()
        {
            // Order matters: LoadDashboard returns at once without vehicles and reads Vehicle.ID,
            // and GetPrimaryVehicleOnly sets up both.
            GetPrimaryVehicleOnly();
            LoadDashboard();
        }

        /// <summary>
        /// A day picked on the dashboard: the vehicle used on it and what it cost.
        /// </summary>
        public void ShowReportOfDate(DateTime date)
        {
            // The DateTime is boxed to object on the way in. The call returns once the card's work
            // is queued, so the card fills in afterwards.
            ShowVehicleReportByDate(date);
        }

        #endregion
    }
}
