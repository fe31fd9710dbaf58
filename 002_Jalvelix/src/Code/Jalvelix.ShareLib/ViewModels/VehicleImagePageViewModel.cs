/*
 * Loads one vehicle's images into a bindable collection and lets the user delete an image after
 * confirming. The constructor starts a background task. That task fetches the images through the
 * agent, turns each record into a VehicleImageItem carrying the vehicle's name, and posts the
 * collection swap and the count and empty-state updates to the main thread. DeleteCommand asks for
 * confirmation and calls the agent's delete. A nonzero status triggers the same fetch and rebuild
 * of the whole list, while a zero status shows an error alert.
 */
using System;
using System.Collections.Generic;
using Jalvelix.IContracts;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Helpers;
using Jalvelix.EF.Models;
using Jalvelix.Services;

namespace Jalvelix.ViewModels
{
    public class VehicleImagePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Serves both the initial load and the command's delete and refresh, so it must stay set
        /// for the view model's lifetime.
        /// </summary>
        IVehicleAgent _VehicleAgent;
        ObservableRangeCollection<VehicleImageItem> _VehicleImageBag;
        bool _NoRecordsFound;
        string _Message = "";
        /// <summary>
        /// Its Id selects which images are fetched, and its Name is copied into every
        /// VehicleImageItem.
        /// </summary>
        VehicleItem _Vehicle;
        /// <summary>
        /// Backing field for DeleteCommand, created on first read and reused afterwards.
        /// </summary>
        ICommand deleteVehicleImageCommand;

        public VehicleItem Vehicle
        {
            get => _Vehicle;
            set
            {
                // Notifies only when the reference changes; the constructor writes _Vehicle
                // directly, so no change is raised at construction.
                if (_Vehicle != value)
                {
                    _Vehicle = value;
                    OnPropertyChanged("Vehicle");
                }
            }

        }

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

        public ObservableRangeCollection<VehicleImageItem> VehicleImageBag
        {
            get => _VehicleImageBag;

            // The collection is replaced rather than edited in place, so bindings learn of new
            // contents through this property change.
            set
            {
                if (_VehicleImageBag != value)
                {
                    _VehicleImageBag = value;
                    OnPropertyChanged("VehicleImageBag");

                }
            }
            
        }

        /// <summary>
        /// Returns before any image arrives, so VehicleImageBag stays null until the posted
        /// callback runs.
        /// </summary>
        public VehicleImagePageViewModel(IVehicleAgent VehicleAgent, VehicleItem vehicle)
        {
            this._VehicleAgent = VehicleAgent;
            this._Vehicle = vehicle;

            // Set VehicleImageBag
            Task.Run(async () =>
            {
                try
                {
                    // A null vehicle throws here inside the try, which ends in the error alert
                    // rather than escaping the task.
                    var data = await _VehicleAgent.GetVehicleImagesAsync(_Vehicle.Id);
                    var lstVehicleImageItem = new List<VehicleImageItem>();

                    foreach (var image in data)
                    {

                        lstVehicleImageItem.Add(new VehicleImageItem
                        {
                            Id = image.Id,
                            ImageDescription = image.ImageDescription,
                            ImagePath = image.ImagePath,
                            IsProfileImage = image.IsProfileImage,
                            VehicleId = image.VehicleId,
                            VehicleName = _Vehicle.Name
                        });
                    }

                    // Bound properties are changed on the main thread because this code runs on a
                    // thread-pool thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        VehicleImageBag = new ObservableRangeCollection<VehicleImageItem>(lstVehicleImageItem);

                    });
                    
                    // Queued after the collection swap, so the count and empty state follow it;
                    // for example 3 images give BagCount 3 and NoRecordsFound false, while 0 give
                    // true and a localized message.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                    BagCount = lstVehicleImageItem.Count;
                    NoRecordsFound = BagCount == 0;

                    if (_NoRecordsFound == true)
                    {
                        Message = ResxLocalizationService.GetStringResource("NoRecordsFound");
                    }
                    });


                }
                catch (Exception ex)
                {
                    // Unlike the other alerts, this title is a fixed string rather than a
                    // localized resource.
                    Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("Error while loading VehicleImages", ex.Message, "Ok"));
                }

            }).ConfigureAwait(false);

        }
        /// <summary>
        /// The command parameter r is the image item to delete; only its Id is used.
        /// </summary>
        public ICommand DeleteCommand => deleteVehicleImageCommand ?? (deleteVehicleImageCommand = new Command<VehicleImageItem>(async (r) =>
        {
            try
            {
                var vehicleImage = new VehicleImageItem { Id = r.Id };

                // With both accept and cancel texts, the alert returns true only when the Yes
                // button is chosen.
                var ok = await Application.Current.MainPage.DisplayAlert(
                        ResxLocalizationService.GetStringResource("Confirm"),
                        ResxLocalizationService.GetStringResource("DeleteVehicleImage"),
                            ResxLocalizationService.GetStringResource("Yes"),
                            ResxLocalizationService.GetStringResource("Cancel"));

                if (ok == true)
                {
                    int status = await _VehicleAgent.DeleteVehicleImageAsync(vehicleImage.Id);

                    // A status of 0 counts as failure; any other value is taken as success and
                    // reloads the list.
                    if (status == 0)
                    {
                        await Application.Current.MainPage.DisplayAlert(
                            ResxLocalizationService.GetStringResource("Error"),
                            ResxLocalizationService.GetStringResource("CouldNotDeleteVehicleImage"),
                            ResxLocalizationService.GetStringResource("Ok"));
                    }
                    else
                    {
                        // Refresh
                        var data = await _VehicleAgent.GetVehicleImagesAsync(_Vehicle.Id);
                        var lstVehicleImageItem = new List<VehicleImageItem>();

                        lstVehicleImageItem.Clear();
                        foreach (var image in data)
                        {

                            lstVehicleImageItem.Add(new VehicleImageItem
                            {
                                Id = image.Id,
                                ImageDescription = image.ImageDescription,
                                ImagePath = image.ImagePath,
                                IsProfileImage = image.IsProfileImage,
                                VehicleId = image.VehicleId,
                                VehicleName = _Vehicle.Name
                            });

                        }

                        // Unlike the constructor, these updates are assigned directly rather than
                        // posted through BeginInvokeOnMainThread.
                        VehicleImageBag = new ObservableRangeCollection<VehicleImageItem>(lstVehicleImageItem);
                        // The count is read from the new collection, so it matches what the page
                        // now shows.
                        BagCount = _VehicleImageBag.Count;
                        NoRecordsFound = BagCount == 0;

                        if (_NoRecordsFound == true)
                        {
                            Message = ResxLocalizationService.GetStringResource("NoRecordsFound");
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the confirmation, the delete or the refresh ends here and is
                // shown with its message.
                await Application.Current.MainPage.DisplayAlert(
                              ResxLocalizationService.GetStringResource("Error"),
                              ex.Message,
                              ResxLocalizationService.GetStringResource("Ok"));
            }
        }));
    }

}
