/*
 * Drives the expense list page for the primary vehicle and the menu for adding a new expense.
 * GetPrimaryVehicleOnly loads that vehicle's expenses into ExpenseBag, sets NoRecordsFound and
 * recomputes TotalAmount. SearchForText and LoadExpenseCategoriesAsync both go through it; the
 * first narrows the reloaded list by text. The constructor fills ExpenseTypeBag with the three
 * add-expense options, and choosing one through SelectedExpenseType opens that option's page
 * modally. The methods refill the collections in place, so views stay bound to the same instances.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class ExpensePageViewModel : ViewModelBase, ISelectableVehicleViewModel
    {
        #region Private variables

        private IExpenseAgent _ExpenseAgent;

        private IVehicleAgent _VehicleAgent;

        private INavigation _Navigation;

        #endregion

        #region Properties

        private ObservableRangeCollection<ExpenseItem> _ExpenseBag = new ObservableRangeCollection<ExpenseItem>();
        private ObservableCollection<SegmentItem> _ExpenseYearBag = new ObservableCollection<SegmentItem>();
        private ObservableRangeCollection<VehicleItem> _VehicleBag = new ObservableRangeCollection<VehicleItem>();

        private ObservableRangeCollection<SettingsItem> _VehicleItems =
            new ObservableRangeCollection<SettingsItem>();

        private ObservableRangeCollection<OptionItemType> _ExpenseTypeBag =
            new ObservableRangeCollection<OptionItemType>();

        private bool _NoRecordsFound;

        /// <summary>
        /// Initial text; no method in this class assigns it.
        /// </summary>
        private string _Message = "Check your internet settings.";

        private string _Filter;

        private bool _IsInSearchMode;

        private int _SelectedDateFilterIndex = 0;

        private VehicleItem _Vehicle;

        private bool _NeedsSuggestedSearchView;

        private bool _ShouldShowListView;

        private OptionItemType _SelectedExpenseType;

        private string _TotalAmount;

        private string _TotalAmountCaption;

        public string TotalAmount
        {
            get => _TotalAmount;
            set
            {
                _TotalAmount = value;
                OnPropertyChanged(nameof(TotalAmount));
            }
        }

        public string TotalAmountCaption
        {
            get => _TotalAmountCaption;
            set
            {
                _TotalAmountCaption = value;
                OnPropertyChanged(nameof(TotalAmountCaption));
            }
        }

        public ObservableRangeCollection<OptionItemType> ExpenseTypeBag
        {
            get => _ExpenseTypeBag;
            set
            {
                _ExpenseTypeBag = value;
                OnPropertyChanged(nameof(ExpenseTypeBag));
            }
        }

        public ObservableRangeCollection<SettingsItem> VehicleItems
        {
            get => _VehicleItems;
            set
            {
                _VehicleItems = value;
                OnPropertyChanged(nameof(VehicleItems));
            }
        }

        public bool IsInSearchMode
        {
            get => _IsInSearchMode;
            set
            {
                _IsInSearchMode = value;
                OnPropertyChanged(nameof(IsInSearchMode));
            }
        }

        public string Filter
        {
            get => _Filter;
            set
            {
                _Filter = value;
                OnPropertyChanged(nameof(Filter));
            }
        }

        public string Message
        {
            get => _Message;
            set
            {
                _Message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public bool NoRecordsFound
        {
            get => _NoRecordsFound;
            set
            {
                _NoRecordsFound = value;
                OnPropertyChanged(nameof(NoRecordsFound));
            }
        }

        public bool NeedsSuggestedSearchView
        {
            get => _NeedsSuggestedSearchView;
            set
            {
                _NeedsSuggestedSearchView = value;
                OnPropertyChanged(nameof(NeedsSuggestedSearchView));
            }
        }

        public ObservableRangeCollection<ExpenseItem> ExpenseBag
        {
            get { return _ExpenseBag; }
            set
            {
                _ExpenseBag = value;
                OnPropertyChanged(nameof(ExpenseBag));
            }
        }

        public ObservableCollection<SegmentItem> ExpenseYearBag
        {
            get { return _ExpenseYearBag; }
            set
            {
                _ExpenseYearBag = value;
                OnPropertyChanged(nameof(ExpenseYearBag));
            }
        }

        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get => _VehicleBag;
            set
            {
                _VehicleBag = value;
                OnPropertyChanged(nameof(VehicleBag));
            }
        }

        public int SelectedDateFilterIndex
        {
            get => _SelectedDateFilterIndex;
            set
            {
                _SelectedDateFilterIndex = value;
                OnPropertyChanged(nameof(SelectedDateFilterIndex));
            }
        }

        public VehicleItem Vehicle
        {
            get => _Vehicle;
            set
            {
                _Vehicle = value;
                OnPropertyChanged(nameof(Vehicle));
            }
        }

        public bool ShouldShowListView
        {
            get => _ShouldShowListView;
            set
            {
                _ShouldShowListView = value;
                OnPropertyChanged(nameof(ShouldShowListView));
            }
        }

        public OptionItemType SelectedExpenseType
        {
            get => _SelectedExpenseType;
            set
            {
                _SelectedExpenseType = value;
                OnPropertyChanged(nameof(SelectedExpenseType));

                // Setting null, as when a selection is cleared, only raises the notification.
                // Otherwise the type in PageName is constructed with false and null passed as its
                // two constructor arguments (the params array of Activator.CreateInstance). The
                // page is then wrapped in a NavigationPage and pushed modally.
                if (value != null)
                    _Navigation.PushModalAsync(new NavigationPage((Page)Activator.CreateInstance(value.PageName, false, null)));
            }
        }

        #endregion

        public ExpensePageViewModel(IExpenseAgent ExpenseAgent, IVehicleAgent vehicleAgent, INavigation navigation)
        {
            _ExpenseAgent = ExpenseAgent;
            _VehicleAgent = vehicleAgent;
            _Navigation = navigation;

            // Filled here so the add-expense options exist before the page binds to them.
            ConfigureExpenseType();
        }

        private void UpdateTotalAmount() {
            // Sums Amount over whatever ExpenseBag holds at that moment, so after a search the
            // total covers only the matching expenses. An empty bag gives "0".
            TotalAmount = ExpenseBag.Sum(expense => expense.Amount).ToString();

        }

        #region Private methods

        /// <summary>
        /// Shows the expenses of the primary vehicle with their total.
        /// </summary>
        public async Task<ObservableRangeCollection<ExpenseItem>> GetPrimaryVehicleOnly()
        {
            // The first vehicle flagged primary is used. With none flagged, Vehicle becomes null
            // and the list ends up empty.
            var vehicle = (await _VehicleAgent.GetVehiclesAsync()).FirstOrDefault(v => v.IsPrimaryVehicle);
            Vehicle = vehicle == null ? null : new VehicleItem(vehicle);

            // With no primary vehicle, the expense agent is not called and an empty array is used
            // instead.
            var expenses = vehicle == null ? new Expense[0] : await _ExpenseAgent.GetAllAsync(vehicle.Id);
            // Every item shares the same Vehicle instance. Vehicle.Name is read only when there
            // are expenses, which requires a vehicle to have been found.
            ExpenseBag.ReplaceRange(expenses.Select(e => new ExpenseItem(e) { Vehicle = Vehicle, VehicleName = Vehicle.Name }));
            NoRecordsFound = ExpenseBag.Count == 0;
            UpdateTotalAmount();

            // Returns the bound collection itself, not a copy, so callers read and can change the
            // list on screen.
            return ExpenseBag;
        }

        /// <summary>
        /// Shows the expenses of the vehicle whose name, type or description holds the text.
        /// </summary>
        public async Task SearchForText(string text)
        {
            Filter = text;
            IsInSearchMode = true;

            // Reloads the full list first, so each search starts from all expenses rather than
            // narrowing the previous result. Matching is case-insensitive over the name,
            // description and station name joined with spaces; for example, "shell" matches an
            // expense whose station is "Shell Oil". ToList materializes the matches before
            // ReplaceRange empties the same collection they are read from.
            var expenses = (await GetPrimaryVehicleOnly()).Where(e => $"{e.ExpenseName} {e.Description} {e.StationName}".IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            ExpenseBag.ReplaceRange(expenses);
            NoRecordsFound = ExpenseBag.Count == 0;
            UpdateTotalAmount();
        }

        /// <summary>
        /// Shows all the expenses of the vehicle again.
        /// </summary>
        public async Task LoadExpenseCategoriesAsync()
        {
            // Only Filter is cleared before the reload; IsInSearchMode keeps its current value.
            Filter = null;
            await GetPrimaryVehicleOnly();
        }

        public void ConfigureExpenseType()
        {
            // Cleared first so calling this again does not duplicate entries.
            ExpenseTypeBag.Clear();
            OptionItemType expenseType = new OptionItemType();

            //configure expense type
            expenseType.Value = 1;
            expenseType.Name = "Extra Expense";
            // PageName holds a page type that the SelectedExpenseType setter instantiates when
            // this option is chosen.
            expenseType.PageName = typeof(AddExpensePage2);
            expenseType.Image = Images.UtilityAll;
            expenseType.Price = "$200";

            ExpenseTypeBag.Add(expenseType);

            // A new instance is needed for each option. Re-adding the same object would make every
            // entry show the last values assigned.
            expenseType = new OptionItemType();
            expenseType.Value = 2;
            expenseType.Name = "Service";
            expenseType.PageName = typeof(AddServicePage2);
            expenseType.Image = Images.UtilityServicing;
            expenseType.Price = "$200";

            ExpenseTypeBag.Add(expenseType);

            expenseType = new OptionItemType();
            expenseType.Value = 3;
            expenseType.Name = "Fuel / Energy";
            expenseType.PageName = typeof(AddFuelPage);
            expenseType.Image = Images.UtilityFuelMethod;
            expenseType.Price = "$200";

            ExpenseTypeBag.Add(expenseType);
        }

        #endregion
    }
}
