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
        INavigation _Navigation;
        ObservableRangeCollection<VehicleItem> _VehicleBag;
        bool _NoRecordsFound;
        string _Message = "";
        string _Filter = "";


        public string Message
        {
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

            set
            {
                if (_VehicleBag != value)
                {
                    _VehicleBag = value;
                    OnPropertyChanged("VehicleBag");

                }
            }
            
        }

        public string Filter
        {
            set
            {
                if (_Filter != value)
                {
                    _Filter = value;
                    OnPropertyChanged("Filter");
                }
            }
        }

        public VehiclePageViewModel(IVehicleAgent VehicleAgent, INavigation Navigation)
        {
            this._VehicleAgent = VehicleAgent;
            this._Navigation = Navigation;

            // Set VehicleBag
            Task.Run(async () =>
            {
                try
                {
                    var data = await _VehicleAgent.GetVehicles();
                    var lstVehicleItem = new List<VehicleItem>();

                    foreach (var vehicle in data)
                    {
                        List<Models.MediaItem> mediaItems = new List<Models.MediaItem>();

                        vehicle.VehicleImage
                            .ForEach(im =>
                            {

                                mediaItems.Add(new MediaItem
                                {
                                    Id = im.Id,
                                    MediaUrl = AppSettings.AzureStorageImagesPath + im.OutPath150
                                });
                            });

                        lstVehicleItem.Add(new VehicleItem
                        {
                            Id = vehicle.Id,
                            Make = vehicle.Make,
                            LibMake = vehicle.LibMake,
                            Model = vehicle.Model,
                            LibModel = vehicle.LibModel,
                            Doors = vehicle.Doors,
                            LibDoors = vehicle.LibDoors,
                            Interior = vehicle.Interior,
                            LibInterior = vehicle.LibInterior,
                            Transmission = vehicle.Transmission,
                            LibTransmission = vehicle.LibTransmission,
                            Year = vehicle.Year,
                            Media = mediaItems
                        });
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        VehicleBag = new ObservableRangeCollection<VehicleItem>(lstVehicleItem);

                    });
                    
                    BagCount = lstVehicleItem.Count;
                    NoRecordsFound = BagCount == 0;

                    if (_NoRecordsFound == true)
                    {
                        Message = ResxLocalizationService.GetStringResource("NoRecordsFound");
                    }


                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert(ResxLocalizationService.GetStringResource("ErrorWhileLoadingData"), ex.Message, ResxLocalizationService.GetStringResource("Ok"));
                }

            }).ConfigureAwait(false);

        }

    }
}
