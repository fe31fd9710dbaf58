/*
 * Backs a form that adds a fuel expense or edits an existing one. In edit mode the constructor
 * copies the given expense's fields into a fresh ExpenseItem, so the form changes that copy and
 * not the object passed in. In add mode the form starts from an empty item. GetVehicles fills
 * VehicleBag from the vehicle agent for the picker, and the chosen Vehicle is written into the
 * item only when SaveAsync runs. SaveAsync validates the item, then updates or inserts it through
 * the expense agent according to IsEditMode, and closes the modal page after that call completes.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.Enums;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class AddFuelPageViewModel : ViewModelBase, ISelectableVehicleViewModel
    {
        #region constructor

        /// <summary>
        /// In edit mode expense must not be null, because its members are read without a check. In
        /// add mode it is ignored.
        /// </summary>
        public AddFuelPageViewModel(INavigation Navigation, IVehicleAgent VehicleAgent, IExpenseAgent ExpenseAgent, bool isEditMode,  ExpenseItem expense = null )
        {
            _Navigation = Navigation;
            _VehicleAgent = VehicleAgent;
            _ExpenseAgent = ExpenseAgent;
            IsEditMode = isEditMode;
            _ExpenseItem = new ExpenseItem();

            if (isEditMode == true)
            {
                // VehicleName is not copied here; SaveAsync sets it from Vehicle before saving.
                _ExpenseItem = new ExpenseItem();
                ExpenseItem.Id = expense.Id;
                ExpenseItem.ExpenseType = expense.ExpenseType;
                ExpenseItem.ExpenseName = expense.ExpenseName;
                ExpenseItem.VehicleId = expense.VehicleId;
                ExpenseItem.StationName = expense.StationName;
                ExpenseItem.Amount = expense.Amount;
                ExpenseItem.Date = expense.Date;
                ExpenseItem.Description = expense.Description;
                ExpenseItem.VehicleMileage = expense.VehicleMileage;
                ExpenseItem.FuellingDistanceUnit = expense.FuellingDistanceUnit;
                ExpenseItem.FuelUnit = expense.FuelUnit;
                ExpenseItem.FuelConsumptionFigure = expense.FuelConsumptionFigure;
                ExpenseItem.FuelConsumptionUnit = expense.FuelConsumptionUnit;
                ExpenseItem.IsTankCompletelyFilled = expense.IsTankCompletelyFilled;

                // Vehicle holds the picker selection, so seeding it from the expense preselects
                // the vehicle the expense already belongs to.
                Vehicle = expense.Vehicle;
            }
        }
           
        #endregion

        

        #region Private Variables

        private INavigation _Navigation;

        private IVehicleAgent _VehicleAgent;

        private IExpenseAgent _ExpenseAgent;
        #endregion

        #region Properties

        private ExpenseItem _ExpenseItem;

        private string _StatusMessage;
        public IiOSSound SoundPlayer { get; set; }

        private bool _IsFormVisible;

        /// <summary>
        /// Created once and refilled with ReplaceRange, so views bound to this instance keep seeing
        /// its contents.
        /// </summary>
        private ObservableRangeCollection<VehicleItem> _VehicleBag = new ObservableRangeCollection<VehicleItem>();

        private VehicleItem _Vehicle;

        private string _Content;

        public bool IsEditMode { get; set; }
        public ExpenseItem ExpenseItem
        {
            get => _ExpenseItem;
            set
            {
                _ExpenseItem = value;
                OnPropertyChanged(nameof(ExpenseItem));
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

        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get => _VehicleBag;
            set
            {
                _VehicleBag = value;
                OnPropertyChanged(nameof(VehicleBag));
            }
        }

        public string StatusMessage
        {
            get => _StatusMessage;
            set
            {
                _StatusMessage = value;
                OnPropertyChanged(nameof(StatusMessage));
            }
        }

        public bool IsFormVisible
        {
            get => _IsFormVisible;
            set
            {
                _IsFormVisible = value;
                OnPropertyChanged(nameof(IsFormVisible));
            }
        }

        public string Content
        {
            get => _Content;
            set
            {
                _Content = value;
                OnPropertyChanged(nameof(Content));
            }
        }
        #endregion

        #region Private Methods

        public async Task GetVehicles()
        {
            // Wraps each vehicle the agent returns in a VehicleItem and swaps the whole list in
            // one ReplaceRange call.
            VehicleBag.ReplaceRange((await _VehicleAgent.GetVehiclesAsync()).Select(v => new VehicleItem(v)));
        }
        #endregion

        #region Commands

        private ICommand _SaveCommand;

        /// <summary>
        /// The command is built on first access and reused afterwards; executing it runs SaveAsync.
        /// </summary>
        public ICommand SaveCommand => _SaveCommand ?? (_SaveCommand = new Command(async () => await SaveAsync()));

        /// <summary>
        /// Saves the expense for the vehicle picked: a new one is added, an edited one updated; then the form closes.
        /// An expense that its own rules refuse is not saved, and the first of their messages shows.
        /// </summary>
        public async Task SaveAsync()
        {
            // With no vehicle picked, VehicleId and VehicleName keep whatever the item already
            // held, which in edit mode is the copied VehicleId.
            if (Vehicle != null)
            {
                ExpenseItem.VehicleId = Vehicle.Id;
                ExpenseItem.VehicleName = Vehicle.Name;
            }

            // Clearing first keeps messages from an earlier failed attempt from blocking this
            // attempt or being shown again.
            ExpenseItem.Errors.Clear();
            ExpenseItem.Validate();
            if (ExpenseItem.Errors.Count > 0)
            {
                // Only the first error is shown. The method then returns without saving, and the
                // page stays open.
                await iOSDialogService.ShowAlert(ExpenseItem.Errors[0]);
                return;
            }

            // IsEditMode alone decides between update and insert.
            if (IsEditMode)
                await _ExpenseAgent.UpdateAsync(ExpenseItem.Expense);
            else
                await _ExpenseAgent.InsertAsync(ExpenseItem.Expense);

            // Reached only after the insert or update task completes, so the modal closes after
            // the expense has been handed to the agent.
            await _Navigation.PopModalAsync();
        }

        #endregion
    }
}
