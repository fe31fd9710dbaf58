/*
 * Loads the vehicles from the vehicle agent into a picker list and hands the chosen one back to
 * the view model that opened the page. Loading starts in the constructor on the thread pool and
 * publishes VehicleBag and NoRecordsFound on the main thread. Selection sets the parent's Vehicle
 * and then pops the page.
 */
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class SelectVehiclePageViewModel : ViewModelBase
    {
        private Xamarin.Forms.INavigation _Navigation;
        private IVehicleAgent _VehicleAgent;
        private bool _NoRecordsFound;
        private ObservableRangeCollection<VehicleItem> _VehicleBag;
        private ISelectableVehicleViewModel _ParentViewModel;

        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get => _VehicleBag;
            set { _VehicleBag = value; OnPropertyChanged(); }
        }

        public bool NoRecordsFound
        {
            get => _NoRecordsFound;
            set { _NoRecordsFound = value; OnPropertyChanged(); }
        }

        public SelectVehiclePageViewModel(INavigation navigation, IVehicleAgent vehicleAgent, ISelectableVehicleViewModel parentViewModel
        )
        {
            _Navigation = navigation;
            _VehicleAgent = vehicleAgent;
            _ParentViewModel = parentViewModel;

            // The load is fire and forget, so the constructor returns before it finishes, and a
            // failure in GetVehiclesAsync is not observed here.
            Task.Run(LoadVehiclesAsync).ConfigureAwait(false);
        }

        /// <summary>
        /// The vehicles to pick from.
        /// </summary>
        public async Task LoadVehiclesAsync()
        {
            var vehicles = (await _VehicleAgent.GetVehiclesAsync()).Select(v => new VehicleItem(v)).ToList();

            // Both properties raise OnPropertyChanged, so they are assigned on the main thread.
            // NoRecordsFound is true only when the agent returns no vehicles.
            Device.BeginInvokeOnMainThread(() =>
            {
                VehicleBag = new ObservableRangeCollection<VehicleItem>(vehicles);
                NoRecordsFound = vehicles.Count == 0;
            });
        }

        /// <summary>
        /// Hands the picked vehicle to the view model that asked for one, and goes back to it.
        /// </summary>
        public async Task SelectVehicleAsync(VehicleItem vehicle)
        {
            // The parent's Vehicle is set before PopAsync runs, so it is already in place when
            // navigation goes back.
            _ParentViewModel.Vehicle = vehicle;
            await _Navigation.PopAsync();
        }
    }
}
