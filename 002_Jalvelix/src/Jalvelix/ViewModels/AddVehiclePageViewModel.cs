/*
 * Backs the page that adds a new vehicle or edits an existing one. The constructor picks the mode.
 * In edit mode it wraps the passed vehicle's Vehicle in a new VehicleItem; otherwise it starts
 * with an empty one. It also sets the title and header to match. SaveCommand runs SaveVehicle,
 * which validates make and license plate, plays a sound, then updates or adds the vehicle through
 * the agent depending on the mode. It marks the vehicle primary when it is flagged, then pops
 * pages off the navigation stack. SoundPlayer has to be assigned before any save passes
 * validation.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.IContracts.iOS;

using Jalvelix.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class AddVehiclePageViewModel : ViewModelBase
    {
        private INavigation _Navigation;
        private IVehicleAgent _VehicleAgent;
        private VehicleItem _Vehicle;
        /// <summary>
        /// Set only through the write-only SoundPlayer property. SaveVehicle calls it with no null
        /// check once validation passes.
        /// </summary>
        private IiOSSound _SoundPlayer;
        private bool _IsEditMode;
        private ICommand saveCommand;

        private string _PageHeaderInfo;
        #region PROPS
        public IiOSSound SoundPlayer
        {
            set { _SoundPlayer = value; }
        }
        public bool IsEditMode
        {
            get => _IsEditMode;
            set { _IsEditMode = value; }
        }
        public VehicleItem Vehicle
        {
            get => _Vehicle;
            set { _Vehicle = value; OnPropertyChanged("Vehicle"); }
        }
        public string PageHeaderInfo
        {
            get => _PageHeaderInfo;
            set { _PageHeaderInfo = value; OnPropertyChanged("PageHeaderInfo"); }
        }
        #endregion
        #region CreateMethods
        /// <summary>
        /// In edit mode, vehicle must be non-null, because its Vehicle is read to build the new
        /// VehicleItem. In add mode the argument is ignored.
        /// </summary>
        public AddVehiclePageViewModel(INavigation Navigation, IVehicleAgent VehicleAgent, bool isEditMode, VehicleItem vehicle = null) : base()
        {
            _Navigation = Navigation;
            _VehicleAgent = VehicleAgent;
            _IsEditMode = isEditMode;

            if (_IsEditMode)
            {
                Title = "Ändra uppgifter";
                var prevVehicle = vehicle;
                _Vehicle = new VehicleItem(prevVehicle.Vehicle);
            }
            else
            {
                Title = "Ange en ny fordon";
                _Vehicle = new VehicleItem();
            }
            // Title is chosen first, so header and title carry the same text. Assigning through
            // PageHeaderInfo raises the change notification for bound views.
            PageHeaderInfo = Title;
        }
        #endregion
        #region CreateCommands
        public ICommand SaveCommand
        {
            get
            {
                // Created on first read and reused on later reads, so the page always binds to the
                // same handler.
                return saveCommand ?? (saveCommand = new CommandHandler(async () => await SaveVehicle()));
            }
        }
        #endregion

        #region PresentationModelLogic
        private async Task SaveVehicle()
        {
            // Both make and license plate must contain non-whitespace text. Otherwise an alert is
            // shown and nothing is stored, played or popped.
            if (string.IsNullOrWhiteSpace(_Vehicle.Make) || string.IsNullOrWhiteSpace(_Vehicle.LicensePlate))
            {
                await iOSDialogService.ShowAlert("Märke och registeringsnummer måste anges!");
                return;
            }

            _SoundPlayer.PlayBagCompletionSound();

            // The underlying vehicle, not the wrapper, is what the agent stores and what
            // IsPrimaryVehicle and Id are read from below.
            var vehicle = _Vehicle.Vehicle;

            if (_IsEditMode)
            {
                iOSDialogService.ToggleActivity("Sparar ändring...", true);
                await _VehicleAgent.UpdateVehicleAsync(vehicle);
                iOSDialogService.ToggleActivity("Sparar ändring", false);
            }
            else
            {
                iOSDialogService.ToggleActivity("Sparar fordon...", true);
                await _VehicleAgent.AddVehicleAsync(vehicle);
                iOSDialogService.ToggleActivity("Sparar fordon", false);
            }

            // Runs only after the add or update has been awaited, so the primary flag is applied
            // to a vehicle the agent has already received.
            if (vehicle.IsPrimaryVehicle)
            {
                await _VehicleAgent.SetPrimaryVehicleAsync(vehicle.Id);
            }

            // The loop starts at 1 and stops below the count, so it pops numberOfPages - 1 pages:
            // 3 gives 2 pops in edit mode, 5 gives 4 pops when adding.
            int numberOfPages = _IsEditMode ? 3 : 5;

            for (int indexer = 1; indexer < numberOfPages; indexer++)
            {
                await _Navigation.PopAsync(true);
            }
        }
        #endregion
    }
}
