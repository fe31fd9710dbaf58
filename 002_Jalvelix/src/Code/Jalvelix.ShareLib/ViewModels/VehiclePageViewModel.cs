/*
 * Lists the vehicles from the agent and supports opening one for editing or deleting one. The
 * constructor starts LoadVehiclesAsync on the thread pool without waiting. LoadVehiclesAsync wraps
 * each fetched record in a VehicleItem, posts the collection swap to the main thread, and sets the
 * count and empty state. DeleteVehicle awaits the agent's delete and then reloads the whole list.
 * Filter is stored and notified but not otherwise read here.
 */
using System;
using System.Collections.Generic;
using FormsToolkit;
using Jalvelix.IContracts;
using System.Threading.Tasks;
using Xamarin.Forms;
using Jalvelix.Helpers;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Services;

namespace Jalvelix.ViewModels
{
    public class VehiclePageViewModel : ViewModelBase
    {
        IVehicleAgent _VehicleAgent;
        /// <summary>
        /// Navigation stack on which GoToVehicleAsync pushes the edit page.
        /// </summary>
        INavigation _Navigation;
        ObservableRangeCollection<VehicleItem> _VehicleBag;
        bool _NoRecordsFound;
        string _Message = "";
        string _Filter = "";


        public string Message
        {
            get => _Message;
            set
            {
                if (_Message != value)
                {
                    _Message = value;
                    OnPropertyChanged("Message");
                }
            }

        }

        public bool NoRecordsFound
        {
            get => _NoRecordsFound;
            set
            {
                if (_NoRecordsFound != value)
                {
                    _NoRecordsFound = value;
                    OnPropertyChanged("NoRecordsFound");
                }
            }

        }

        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get => _VehicleBag;
            // Swapped whole on every load, so the binding sees one property change instead of
            // per-item changes.
            set
            {
                if (_VehicleBag != value)
                {
                    _VehicleBag = value;
                    OnPropertyChanged("VehicleBag");

                }
            }
            
        }

        /// <summary>
        /// The vehicles in the garage, as the iOS collection's delegate names them.
        /// </summary>
        public ObservableRangeCollection<VehicleItem> Vehicles => _VehicleBag;

        public string Filter
        {
            get => _Filter;
            set
            {
                if (_Filter != value)
                {
                    _Filter = value;
                    OnPropertyChanged("Filter");
                }
            }
        }

        /// <summary>
        /// The load is started but not awaited, so VehicleBag is null right after construction.
        /// </summary>
        public VehiclePageViewModel(IVehicleAgent VehicleAgent, INavigation Navigation)
        {
            this._VehicleAgent = VehicleAgent;
            this._Navigation = Navigation;

            // Set VehicleBag
            Task.Run(LoadVehiclesAsync).ConfigureAwait(false);
        }

        /// <summary>
        /// The vehicles in the garage; the page shows them again each time it appears.
        /// </summary>
        public async Task LoadVehiclesAsync()
        {
                try
                {
                    var data = await _VehicleAgent.GetVehiclesAsync();
                    var lstVehicleItem = new List<VehicleItem>();

                    foreach (var vehicle in data)
                    {
                        // Each record is passed to the VehicleItem constructor, which keeps it for
                        // later use such as DeleteVehicle.
                        lstVehicleItem.Add(new VehicleItem(vehicle));
                    }

                    // Only the collection swap is posted; the lines below run on the calling
                    // thread, so BagCount may change before VehicleBag does.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        VehicleBag = new ObservableRangeCollection<VehicleItem>(lstVehicleItem);

                    });
                    
                    BagCount = lstVehicleItem.Count;
                    // For example, zero records set NoRecordsFound to true and load the localized
                    // message; five records set it to false.
                    NoRecordsFound = BagCount == 0;

                    if (_NoRecordsFound == true)
                    {
                        Message = ResxLocalizationService.GetStringResource("NoRecordsFound");
                    }


                }
                catch (Exception ex)
                {
                    // Errors are shown but not rethrown, so callers awaiting this method continue
                    // normally.
                    await Application.Current.MainPage.DisplayAlert(ResxLocalizationService.GetStringResource("ErrorWhileLoadingData"), ex.Message, ResxLocalizationService.GetStringResource("Ok"));
                }

        }

        /// <summary>
        /// Opens the vehicle's page, to edit it.
        /// </summary>
        public async Task GoToVehicleAsync(VehicleItem vehicle)
        {
            // Pushes AddVehiclePage with true and the chosen vehicle, which opens it for editing.
            await _Navigation.PushAsync(new AddVehiclePage(true, vehicle));
        }

        /// <summary>
        /// Takes the vehicle out of the garage.
        /// </summary>
        public async Task DeleteVehicle(VehicleItem vehicle)
        {
            // Deletes the wrapped record; an exception here reaches the caller and skips the
            // reload, whose own errors are caught inside it.
            await _VehicleAgent.DeleteVehicleAsync(vehicle.Vehicle);
            await LoadVehiclesAsync();
        }
    }
}
