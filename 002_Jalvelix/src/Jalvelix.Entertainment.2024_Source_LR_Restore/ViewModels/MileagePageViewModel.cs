using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using Jalvelix.Extensions;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class MileagePageViewModel : ViewModelBase, ISelectableVehicleViewModel
    {
        #region Properties

        IVehicleAgent _VehicleAgent;
        IMileageAgent _MileageAgent;
        INavigation _Navigation;
        ObservableRangeCollection<MileageItem> _MileageBag;
        ObservableRangeCollection<VehicleItem> _VehicleBag;
        ObservableCollection<SegmentItem> _MileageYearBag;
        OptionItem _SelectedMileageYear;
        bool _NoRecordsFound;
        string _Message;
        string _TotalAmount;
        string _TotalAmountCaption;
        bool _IsFormVisible;
        int _SelectedDateFilterIndex;
        bool _HasVehicle;

        VehicleItem _Vehicle;
        ObservableRangeCollection<SettingsItem> _VehicleItems;

        public ObservableRangeCollection<SettingsItem> VehicleItems
        {
            set { SetProperty(ref _VehicleItems, value); }
        }
        public int SelectedDateFilterIndex
        {
            set
            {
                SetProperty(ref _SelectedDateFilterIndex, value);
            }
        }

        public bool NoRecordsFound
        {
            set { SetProperty(ref _NoRecordsFound, value); }
        }
        public bool IsFormVisible { set { SetProperty(ref _IsFormVisible, value); } }

        public ObservableCollection<SegmentItem> MileageYearBag { set { SetProperty(ref _MileageYearBag, value); } }
        public OptionItem SelectedMileageYear
        {
            set { SetProperty(ref _SelectedMileageYear, value); } }

        public ObservableRangeCollection<MileageItem> MileageBag
        {
            set { SetProperty(ref _MileageBag, value); }
        }
        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            set { SetProperty(ref _VehicleBag, value); }
        }

        public string Message
        {
            set { SetProperty(ref _Message, value); }
        }

        public string TotalAmount
        {
            set { SetProperty(ref _TotalAmount, value); }
        }
        public string TotalAmountCaption
        {
            set { SetProperty(ref _TotalAmountCaption, value); }
        }

        public bool HasVehicle { set { SetProperty(ref _HasVehicle, value); } }
        public VehicleItem Vehicle
        {
            set
            {
                _Vehicle = value;
            }
        }
        #endregion

        #region Constructor

        public MileagePageViewModel(IVehicleAgent VehicleAgent, IMileageAgent MileageAgent, INavigation navigation)
        {
            _VehicleAgent = VehicleAgent;
            _MileageAgent = MileageAgent;
            _Navigation = navigation;
        }



        #endregion

        #region Methods

        public void GetPrimaryVehicleOnly()
        {
            _Vehicle = _VehicleItems?.Where(x => x.IsPrimaryVehicle).First() as VehicleItem;
            IsFormVisible = true;
        }


        void UpdateTotalAmount()
        {
            var total = _MileageBag.Sum(x => x.Rate);
            TotalAmount = total.ToString();
        }

        #endregion

        #region Commands

        ICommand deleteCommand;

        public ICommand DeleteCommand => deleteCommand ?? (deleteCommand = new Command<MileageItem>(async r => await DeleteMileageRecord(r)));

        async Task DeleteMileageRecord(MileageItem item)
        {
            IsBusy = true;

            #region Delete Selected Transaction
            await _MileageAgent.DeleteMileage(item);

            #endregion

            #region Delete View Models
            _MileageBag.Remove(item);
            #endregion

            IsBusy = false;
        }

        #endregion
    }
}
