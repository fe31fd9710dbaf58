/*
 * A view model for a page that adds or edits one mileage record. The constructor keeps the
 * navigation and the two agents, starts from a blank MileageItem, and then calls GetVehicleList.
 * SaveCommand runs SaveMileageTransaction, which needs Vehicle to be chosen. It stamps that
 * vehicle's Id onto the item, passes the item through ToEF to the mileage agent's update or add
 * call according to the edit flag, and then pops the page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;
using Jalvelix.Enums;
using Xamarin.Essentials;

namespace Jalvelix.ViewModels
{
    public partial class AddMileagePageViewModel : ViewModelBase
    {
        #region Properties

        INavigation _Navigation;
        IVehicleAgent _VehicleAgent;
        IMileageAgent _MileageAgent;
        MileageItem _MileageItem;

        string _StatusMessage;

        bool _IsFormVisible;

        ObservableRangeCollection<VehicleItem> _VehicleBag;

        VehicleItem _Vehicle;

        IiOSSound _SoundPlayer;
        public IiOSSound SoundPlayer
        {
            set
            {
                _SoundPlayer = value;
            }
        }

        public bool IsEditMode
        {
            set
            {
                SetProperty(ref _isEditMode, value);
            }
        }

        public MileageItem MileageItem
        {
            get => _MileageItem;
            set => SetProperty(ref _MileageItem, value);
        }

        public VehicleItem Vehicle
        {
            get => _Vehicle;
            set => SetProperty(ref _Vehicle, value);
        }

        public string PageHeaderInfo
        {
            get => _PageHeaderInfo;
            set => SetProperty(ref _PageHeaderInfo, value);
        }

        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get => _VehicleBag;
            set { SetProperty(ref _VehicleBag, value); }
        }

        public string StatusMessage
        {
            get => _StatusMessage;
            set { SetProperty(ref _StatusMessage, value); }
        }

        public bool IsFormVisible
        {
            set { SetProperty(ref _IsFormVisible, value); }
        }

        string _PageHeaderInfo = "";
        bool _isEditMode;
        #endregion

        #region Constructor

        public AddMileagePageViewModel(INavigation Navigation, IVehicleAgent VehicleAgent, IMileageAgent MileageAgent, bool isEditMode, MileageItem mileageItem = null)
        {
            _Navigation = Navigation;
            _VehicleAgent = VehicleAgent;
            _MileageAgent = MileageAgent;
            IsFormVisible = true;
            StatusMessage = "";
            MileageItem = new MileageItem();
            // The edit flag is taken only together with an item: with a null mileageItem the page
            // stays in add mode even when isEditMode is true, and saving adds the blank item.
            if (mileageItem != null)
            {
                IsEditMode = isEditMode;
                MileageItem = mileageItem;
            }

            GetVehicleList();
        }

        #endregion

        #region Commands

        ICommand saveCommand;

        /// <summary>
        /// The command is built on first read and cached, so every binding shares one instance.
        /// </summary>
        public ICommand SaveCommand => saveCommand ?? (saveCommand = new Command(async () =>
                        await SaveMileageTransaction()));

        async Task SaveMileageTransaction()
        {
            #region Validation

            // With no vehicle chosen the alert is shown and the save stops; which alert button is
            // tapped makes no difference, and IsBusy is never set on this path.
            if (_Vehicle == null)
            {
                await Application.Current.MainPage.DisplayAlert("Jalvelix", "Please select a vehicle", "OK", "Cancel");
                return;
            }
            #endregion

            IsBusy = true;
            StatusMessage = "Saving ...";

            #region Update Vehicle
            _MileageItem.VehicleId = _Vehicle.Id;
            #endregion

            await Task.Delay(200);

            #region save

            // Task.Run unwraps the Task returned by the agent call, so this await lasts until the
            // update or add itself has finished, not just until it has started.
            await Task.Run(() =>
            _isEditMode ? _MileageAgent.UpdateMileageAsync(_MileageItem.ToEF()) : _MileageAgent.AddMileageAsync(_MileageItem.ToEF()));
            StatusMessage = "Data saved ...";

            int counter = 5;

            // The counter goes 4, 3, 2, 1, 0, so the body runs five times; on the fifth pass
            // IsBusy is cleared and the page is popped once before the loop ends.
            while (true)
            {
                counter--;
                if (counter == 0)
                {
                    IsBusy = false;
                    await _Navigation.PopAsync();
                    break;
                }

            }

            #endregion
        }

        #endregion
    }
}
