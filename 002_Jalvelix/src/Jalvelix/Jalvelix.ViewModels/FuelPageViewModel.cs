using System;
using System.Linq;
using System.Collections.Generic;
using Jalvelix.Helpers;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Jalvelix.Models;
using Jalvelix.IContracts;
using Jalvelix.Pages;
using Jalvelix.Texts;
using Jalvelix.Renderers;
using Jalvelix.CustomControls;
using System.Windows.Input;
using FormsToolkit;
using Jalvelix.Enums;

namespace Jalvelix.ViewModels
{
    public class FuelPageViewModel : ViewModelBase, ISelectableVehicleViewModel
    {
        #region fields

        private IVehicleAgent _VehicleAgent = null;

        private IExpenseAgent _ExpenseAgent = null;

        private INavigation _Navigation = null;

        private ObservableRangeCollection<ExpenseItem> _FuelBag = null;
        private ObservableRangeCollection<VehicleItem> _VehicleBag = null;

        private VehicleItem _Vehicle = null;

        private OptionItem _SelectedExpenseYear = null;

        private bool _NoRecordsFound = true;

        private string _Message = null;

        private string _TotalAmount = null;

        private string _TotalAmountCaption = Resources.TotalAmountCaption;

        private ObservableCollection<SegmentItem> _ExpenseYearBag = null;

        private ObservableRangeCollection<SettingsItem> _VehicleItems = null;

        private int _SelectedDateFilterIndex = 0;

        private bool _HasVehicle = false;

        private ICommand pickerCommand = null;

        private ICommand deleteCommand = null;

        #endregion

        #region properties

        public ObservableRangeCollection<SettingsItem> VehicleItems
        {
            get => _VehicleItems;
            set => _VehicleItems = value;
        }

        public string TotalAmountCaption
        {
            get { return _TotalAmountCaption; }
            set
            {
                if (_TotalAmountCaption != value)
                {
                    _TotalAmountCaption = value;
                    OnPropertyChanged(nameof(TotalAmountCaption));
                }
            }
        }

        public bool HasVehicle
        {
            get { return _HasVehicle; }
            set { _HasVehicle = value; OnPropertyChanged(nameof(HasVehicle)); }
        }

        public bool NoRecordsFound
        {
            get { return _NoRecordsFound; }
            set { _NoRecordsFound = value; OnPropertyChanged(nameof(NoRecordsFound)); }
        }

        public ObservableCollection<SegmentItem> ExpenseYearBag
        {
            get { return _ExpenseYearBag; }
            set { _ExpenseYearBag = value; OnPropertyChanged(nameof(ExpenseYearBag)); }
        }

        public VehicleItem Vehicle
        {
            get { return _Vehicle; }
            set { _Vehicle = value; OnPropertyChanged(nameof(Vehicle)); }
        }

        public OptionItem SelectedExpenseYear
        {
            get { return _SelectedExpenseYear; }
            set { _SelectedExpenseYear = value; OnPropertyChanged(nameof(SelectedExpenseYear)); }
        }

        public int SelectedDateFilterIndex
        {
            get { return _SelectedDateFilterIndex; }
            set { _SelectedDateFilterIndex = value; OnPropertyChanged(nameof(SelectedDateFilterIndex)); }
        }

        public ObservableRangeCollection<ExpenseItem> FuelBag
        {
            get { return _FuelBag; }
            set { _FuelBag = value; OnPropertyChanged(nameof(FuelBag)); }
        }

        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get { return _VehicleBag; }
            set { _VehicleBag = value; OnPropertyChanged(nameof(VehicleBag)); }
        }

        public string Message
        {
            get { return _Message; }
            set { _Message = value; OnPropertyChanged(nameof(Message)); }
        }

        public string TotalAmount
        {
            get { return _TotalAmount; }
            set { _TotalAmount = value; OnPropertyChanged(nameof(TotalAmount)); }
        }

        #endregion

        public FuelPageViewModel(
            IVehicleAgent VehicleAgent,
            IExpenseAgent ExpenseAgent,
            INavigation navigation
        )
        {
            _VehicleAgent = VehicleAgent;
            _ExpenseAgent = ExpenseAgent;
            _Navigation = navigation;
        }

        public void GetPrimaryVehicleOnly()
        {
            Task.Run(async () =>
            {
                var Vehicles = await _VehicleAgent.GetVehicles();
                var VehicleEntity = Vehicles.First(e => e.IsPrimary == true);
                Vehicle = new VehicleItem
                {
                    VehicleId = VehicleEntity.VehicleId,
                    IsPrimary = VehicleEntity.IsPrimary,
                    Name = VehicleEntity.Name,
                    Make = VehicleEntity.Make,
                    Model = VehicleEntity.Model,
                    BodyStyle = VehicleEntity.BodyStyle,
                    YearOfManufacture = VehicleEntity.YearOfManufacture
                };
            });
        }

        void UpdateTotalAmount()
        {
            Device.BeginInvokeOnMainThread
            (
               () =>
               {
                   Func<ObservableCollection<ExpenseItem>, decimal> f = _ =>
                   {
                       return _
                           .Where(e => e.ExpenseDate.Year == SelectedExpenseYear.Id)
                           .Select(a => a.Expenses).Sum();
                   };

                   TotalAmount = FuelBag.Count == 0
                   ? "-"
                   : (SelectedExpenseYear == null || SelectedExpenseYear.Text == Resources.ShowAllCaption)
                        ? String.Format("Rp. {0:#,0.00}", Convert.ToDecimal(FuelBag.Select(a => a.Expenses).Sum()))
                        : String.Format("Rp. {0:#,0.00}", Convert.ToDecimal(f(FuelBag)));
               }
            );
        }

        public ICommand SelectedProviderChanged
        {
            get
            {
                return pickerCommand ?? (pickerCommand = new Command(OnSelectedProviderChanged));
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return deleteCommand ?? (deleteCommand = new Command<ExpenseItem>(OnDeleteExpense));
            }
        }

        private async void OnSelectedProviderChanged()
        {
            var q = new Func<VehicleItem, Task<List<ExpenseItem>>>(async (_Vehicle) =>
            {
                var Expenses = await _ExpenseAgent.GetExpenses(ExpenseKind.FUEL);
                var ExpensesList = new List<ExpenseItem>();

                foreach (var ExpenseEntity in Expenses.Where(e => e.kExpenseId == ExpenseKind.FUEL &&
                    e.VehicleId == _Vehicle.VehicleId))
                {
                    ExpensesList.Add(new ExpenseItem
                    {
                        ExpenseDate = ExpenseEntity.ExpenseDate,
                        Expenses = ExpenseEntity.Liters,
                        Unit = ExpenseEntity.Unit,
                        kExpenseId = ExpenseKind.FUEL,
                        RunningKm = ExpenseEntity.RunningKm,
                        ExpenseId = ExpenseEntity.ExpenseId,
                        VehicleId = ExpenseEntity.VehicleId,
                        VehicleItem = ExpenseEntity.VehicleItem,
                        LargeFormatDate = ExpenseEntity.ExpenseDate.ToLongDateString() ==
                        DateTime.Now.ToLongDateString() ? Resources.TodayCaption : ExpenseEntity.ExpenseDate.ToLongDateString()
                    });
                }

                return ExpensesList;
            });

            var ExpensesList = await q(Vehicle);

            FuelBag.Clear();

            ExpensesList.ForEach(e =>
            {
                FuelBag.Add(e);
            });

            UpdateTotalAmount();

            NoRecordsFound = ExpensesList.Count == 0 ? true : false;

            if (FuelBag.Count == 0)
            {
                SelectedExpenseYear = new OptionItem
                {
                    Text = (DateTime.Now.Year - 1).ToString()
                };
            }
        }

        private async void OnDeleteExpense(ExpenseItem r)
        {
            if (r == null)
            {
                return;
            }

            const int interval = 500;

            await Task.Delay(interval);

            await _Navigation.PushPopupAsync(new ConfirmToDeletePopupPage(r.VehicleItem.Name)
            {
                DeleteCommand = new Command(async (obj) =>
                {
                    await _ExpenseAgent.DeleteExpense(r.ExpenseId);

                    SelectedProviderChanged.Execute(1);

                    await _Navigation.PopPopupAsync();
                }),
                CancelCommand = new Command(async (obj) =>
                 {
                      await _Navigation.PopPopupAsync();
                 })
            });

            UpdateTotalAmount();
        }
    }
}
