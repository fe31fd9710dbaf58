using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.DataBase;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.IContracts.iOS;
using Jalvelix.IViews;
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
            set { _IsEditMode = value; }
        }
        public VehicleItem Vehicle
        {
            set { _Vehicle = value; OnPropertyChanged("Vehicle"); }
        }
        public string PageHeaderInfo
        {
            set { _PageHeaderInfo = value; OnPropertyChanged("PageHeaderInfo"); }
        }
        #endregion
        #region CreateMethods
        public AddVehiclePageViewModel(INavigation Navigation, IVehicleAgent VehicleAgent, bool isEditMode, VehicleItem vehicle = null) : base()
        {
            _Navigation = Navigation;
            _VehicleAgent = VehicleAgent;
            _IsEditMode = isEditMode;

            if (_IsEditMode)
            {
                Title = "Ändra uppgifter";
                var prevVehicle = vehicle;
                _Vehicle = new VehicleItem
                {
                    Brand = prevVehicle.Brand,
                    Regnumber = prevVehicle.Regnumber
                };
            }
            else
            {
                Title = "Ange en ny fordon";
                _Vehicle = new VehicleItem();
            }
            PageHeaderInfo = Title;
        }
        #endregion
        #region CreateCommands
        public ICommand SaveCommand
        {
            get
            {
                return saveCommand ?? (saveCommand = new CommandHandler(async () => await SaveVehicle()));
            }
        }
        #endregion

        #region PresentationModelLogic
        private async Task SaveVehicle()
        {
            if (string.IsNullOrWhiteSpace(_Vehicle.Brand) || string.IsNullOrWhiteSpace(_Vehicle.Regnumber))
            {
                await iOSDialogService.ShowAlert("Märke och registeringsnummer måste anges!");
                return;
            }

            await _SoundPlayer.PlaySuccessSoundAsync();

            if (_IsEditMode)
            {
                iOSDialogService.ToggleActivity("Sparar ändring...", true);
                await _VehicleAgent.SaveModifiedVehicle(_Vehicle);
                iOSDialogService.ToggleActivity("Sparar ändring", false);
            }
            else
            {
                iOSDialogService.ToggleActivity("Sparar fordon...", true);
                await _VehicleAgent.InsertNewVehicle(_Vehicle);
                iOSDialogService.ToggleActivity("Sparar fordon", false);
            }

            int numberOfPages = _IsEditMode ? 3 : 5;

            for (int indexer = 1; indexer < numberOfPages; indexer++)
            {
                await _Navigation.PopAsync(true);
            }
        }
        #endregion
    }
}
