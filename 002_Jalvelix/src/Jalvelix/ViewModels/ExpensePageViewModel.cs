using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Jalvelix.Contracts;
using Jalvelix.Contracts.SystemContracts;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.PageModels;
using Jalvelix.SystemContracts;
using Jalvelix.SystemRepositoies;
using Jalvelix.UIComponents;
using Jalvelix.Views;
using Jalvelix.Xamanimation;
using Xamanimation;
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
            }
        }

        #endregion

        public ExpensePageViewModel(IExpenseAgent ExpenseAgent, IVehicleAgent vehicleAgent, INavigation navigation)
        {
            _ExpenseAgent = ExpenseAgent;
            _VehicleAgent = vehicleAgent;
            _Navigation = navigation;


        }

        private void UpdateTotalAmount() {
            _TotalAmount = ExpenseBag.Sum(expense => expense.Amount).ToString();

        }

        #region Private methods

        public void GetPrimaryVehicleOnly()
        {
        }

        public void ConfigureExpenseType()
        {
            ExpenseTypeBag.Clear();
            OptionItemType expenseType = new OptionItemType();

            //configure expense type
            expenseType.Id = 1;
            expenseType.Name = "Extra Expense";
            expenseType.PageName = typeof(AddExtraExpensePage);
            expenseType.Image = Images.UtilityAll;
            expenseType.Price = "$200";

            ExpenseTypeBag.Add(expenseType);

            expenseType = new OptionItemType();
            expenseType.Id = 2;
            expenseType.Name = "Service";
            expenseType.PageName = typeof(AddServicePage);
            expenseType.Image = Images.UtilityServicing;
            expenseType.Price = "$200";

            ExpenseTypeBag.Add(expenseType);

            expenseType = new OptionItemType();
            expenseType.Id = 3;
            expenseType.Name = "Fuel / Energy";
            expenseType.PageName = typeof(AddFuelPage);
            expenseType.Image = Images.UtilityFuelMethod;
            expenseType.Price = "$200";

            ExpenseTypeBag.Add(expenseType);
        }

        #endregion
    }
}
