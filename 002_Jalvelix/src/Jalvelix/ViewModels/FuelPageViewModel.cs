/*
 * Backs a fuel expense page. It loads the user's vehicles and picks the primary one, lists that
 * vehicle's fuel expenses, and keeps a formatted total for them. The vehicle-changed command reads
 * Vehicle.Id, so Vehicle must be set first, for example by GetPrimaryVehicleOnly. That command
 * rebuilds FuelBag from the expense agent and then calls UpdateTotalAmount, which reads FuelBag
 * and SelectedExpenseYear on the main thread. Deleting goes through a confirmation popup whose
 * delete action reruns the same command, so the list and total are rebuilt from storage rather
 * than edited in place.
 */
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
using Jalvelix.Services;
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

        /// <summary>
        /// Created up front so bindings and UpdateTotalAmount can read Count before any load;
        /// reloads clear and refill this same instance.
        /// </summary>
        private ObservableRangeCollection<ExpenseItem> _FuelBag = new ObservableRangeCollection<ExpenseItem>();
        private ObservableRangeCollection<VehicleItem> _VehicleBag = new ObservableRangeCollection<VehicleItem>();

        private VehicleItem _Vehicle = null;

        private OptionItem _SelectedExpenseYear = null;

        /// <summary>
        /// Starts true so the empty state shows until a load reports records.
        /// </summary>
        private bool _NoRecordsFound = true;

        private string _Message = null;

        private string _TotalAmount = null;

        private string _TotalAmountCaption = Resources.AppResources.TotalAmount;

        private ObservableCollection<SegmentItem> _ExpenseYearBag = null;

        private ObservableRangeCollection<SettingsItem> _VehicleItems = null;

        private int _SelectedDateFilterIndex = 0;

        private bool _HasVehicle = false;

        private ICommand pickerCommand = null;

        private ICommand deleteCommand = null;

        #endregion

        #region properties

        /// <summary>
        /// Replacing this collection raises no change notification, so bound views only see changes
        /// made inside it.
        /// </summary>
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

        /// <summary>
        /// Runs the fetch on a thread-pool thread. VehicleBag receives every vehicle, but Vehicle
        /// changes only when one is flagged primary; when several are flagged, the first returned
        /// wins, and when none is, Vehicle keeps its previous value.
        /// </summary>
        public async Task GetPrimaryVehicleOnly()
        {
            await Task.Run(async () =>
            {
                var Vehicles = await _VehicleAgent.GetVehiclesAsync();
                VehicleBag.ReplaceRange(Vehicles.Select(v => new VehicleItem(v)));
                var VehicleEntity = Vehicles.FirstOrDefault(e => e.IsPrimaryVehicle == true);
                if (VehicleEntity == null)
                    return;
                // A fresh VehicleItem copying identity and descriptive fields, so the setter
                // raises a change even when the same vehicle was already selected.
                Vehicle = new VehicleItem
                {
                    Id = VehicleEntity.Id,
                    IsPrimaryVehicle = VehicleEntity.IsPrimaryVehicle,
                    Name = VehicleEntity.Name,
                    Make = VehicleEntity.Make,
                    Model = VehicleEntity.Model,
                    Year = VehicleEntity.Year
                };
            });
        }

        /// <summary>
        /// Produces "-" when FuelBag is empty, the sum of every amount when no year is selected or
        /// "All" is chosen, and otherwise only expenses dated in the selected year. Example:
        /// amounts 150000 (2023) and 75000.5 (2024) with 2024 selected give "Rp. 75,000.50" under a
        /// culture that groups with commas.
        /// </summary>
        void UpdateTotalAmount()
        {
            // Posted to the main thread because TotalAmount is bound to the UI, so the sum reads
            // FuelBag as it is when the callback runs.
            Device.BeginInvokeOnMainThread
            (
               () =>
               {
                   // Used only on the year-filtered branch, where SelectedExpenseYear is non-null.
                   Func<ObservableCollection<ExpenseItem>, decimal> f = _ =>
                   {
                       return _
                           .Where(e => e.Date.Year == SelectedExpenseYear.Value)
                           .Select(a => a.Amount).Sum();
                   };

                   TotalAmount = FuelBag.Count == 0
                   ? "-"
                   : (SelectedExpenseYear == null || SelectedExpenseYear.Name == Resources.AppResources.All)
                        ? String.Format("Rp. {0:#,0.00}", Convert.ToDecimal(FuelBag.Select(a => a.Amount).Sum()))
                        : String.Format("Rp. {0:#,0.00}", Convert.ToDecimal(f(FuelBag)));
               }
            );
        }

        public ICommand SelectedProviderChanged
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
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
            // The lambda parameter shadows the _Vehicle field; inside, it is the Vehicle value
            // passed in below.
            var q = new Func<VehicleItem, Task<List<ExpenseItem>>>(async (_Vehicle) =>
            {
                var Expenses = await _ExpenseAgent.GetAllAsync(_Vehicle.Id, (int)ExpenseType.Fuel);
                var ExpensesList = new List<ExpenseItem>();

                // Filters by type and vehicle again on the client side, so only this vehicle's
                // fuel rows survive whatever GetAllAsync returns.
                foreach (var ExpenseEntity in Expenses.Where(e => e.ExpenseType == (int)ExpenseType.Fuel &&
                    e.VehicleId == _Vehicle.Id))
                {
                    // CreatedDateText is the localized "Today" when the creation date's long date
                    // text matches today's, otherwise that long date.
                    ExpensesList.Add(new ExpenseItem(ExpenseEntity)
                    {
                        VehicleId = ExpenseEntity.VehicleId,
                        Vehicle = _Vehicle,
                        VehicleName = _Vehicle.Name,
                        CreatedDateText = ExpenseEntity.CreatedDate.ToLongDateString() ==
                        DateTime.Now.ToLongDateString() ? Resources.AppResources.Today : ExpenseEntity.CreatedDate.ToLongDateString()
                    });
                }

                return ExpensesList;
            });

            var ExpensesList = await q(Vehicle);

            // Clears and re-adds item by item, so bindings keep the same collection instance.
            FuelBag.Clear();

            ExpensesList.ForEach(e =>
            {
                FuelBag.Add(e);
            });

            // Must follow the refill, since the total is computed from FuelBag.
            UpdateTotalAmount();

            NoRecordsFound = ExpensesList.Count == 0 ? true : false;

            // With no expenses, the year selection falls back to last year by name only; its Value
            // is left unset.
            if (FuelBag.Count == 0)
            {
                SelectedExpenseYear = new OptionItem
                {
                    Name = (DateTime.Now.Year - 1).ToString()
                };
            }
        }

        private async void OnDeleteExpense(ExpenseItem r)
        {
            if (r == null)
            {
                return;
            }

            // Waits half a second before showing the confirmation popup.
            const int interval = 500;

            await Task.Delay(interval);

            await _Navigation.PushPopupAsync(new ConfirmToDeletePopupPage(r.VehicleName)
            {
                DeleteCommand = new Command(async (obj) =>
                {
                    await _ExpenseAgent.DeleteAsync(r.Id);

                    // Reloads the list from storage; the argument is ignored by the parameterless
                    // handler, and Execute returns without waiting because the handler is async
                    // void.
                    SelectedProviderChanged.Execute(1);

                    await _Navigation.PopPopupAsync();
                }),
                CancelCommand = new Command(async (obj) =>
                 {
                      await _Navigation.PopPopupAsync();
                 })
            });

            // Runs as soon as the popup is pushed, before any confirmation; a confirmed delete
            // recomputes the total through the reload.
            UpdateTotalAmount();
        }
    }
}
