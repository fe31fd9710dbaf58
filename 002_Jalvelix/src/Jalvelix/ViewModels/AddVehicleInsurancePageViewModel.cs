using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.DLL;
using Jalvelix.EF.Models;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using Jalvelix.Models;
using JalvelixTexts = Jalvelix.Texts.Texts;
using Jalvelix.Helpers;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Jalvelix.IContracts;

namespace Jalvelix.ViewModels
{
    public partial class AddVehicleInsurancePageViewModel : ViewModelBase
    {
        readonly INavigation _Navigation;
        readonly IVehicleInsuranceAgent _VehicleInsuranceAgent;
        readonly IVehicleAgent _VehicleAgent;
        readonly IInsuranceCompanyAgent _InsuranceCompanyAgent;
        private VehicleInsuranceItem _Insurance = new VehicleInsuranceItem();
        private string _PageHeaderInfo;
        private VehicleItem _Vehicle;
        private bool _IsShowForm;
        private InsuranceCompanyItem _InsuranceCompany;
        private ObservableRangeCollection<VehicleItem> _VehicleBag;
        private ObservableRangeCollection<InsuranceCompanyItem> _InsuranceCompanyBag;

        private IiOSSound _SoundPlayer;
        public IiOSSound SoundPlayer
        {
            set
            {

                _SoundPlayer = value;
            }
        }

        private bool _IsEditMode;
        public bool IsEditMode
        {
            set
            {

                _IsEditMode = value;
            }
        }

        public bool IsShowForm
        {
            set
            {
                _IsShowForm = value;
            }
        }

        public VehicleItem Vehicle
        {
            set
            {

                _Vehicle = value;
            }
        }

        public InsuranceCompanyItem InsuranceCompany
        {
            set
            {

                _InsuranceCompany = value;
            }
        }
        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            set
            {
                _VehicleBag = value;
            }
        }
        public ObservableRangeCollection<InsuranceCompanyItem> InsuranceCompanyBag
        {
            set
            {
                _InsuranceCompanyBag = value;
            }
        }

        public VehicleInsuranceItem Insurance
        {
            set
            {

                _Insurance = value;
            }
        }

        public string PageHeaderInfo
        {
            set
            {
                _PageHeaderInfo = value;
            }
        }

        public AddVehicleInsurancePageViewModel(INavigation Navigation, IVehicleInsuranceAgent VehicleInsuranceAgent, IVehicleAgent VehicleAgent, IInsuranceCompanyAgent InsuranceCompanyAgent, bool isEditMode, VehicleInsuranceItem insurance = null)
        {
            VehicleIsVisible = true;
            _Navigation = Navigation;
            _VehicleInsuranceAgent = VehicleInsuranceAgent;
            _VehicleAgent = VehicleAgent;
            _InsuranceCompanyAgent = InsuranceCompanyAgent;
            if (insurance != null)
            {
                _PageHeaderInfo = insurance.Vehicle.Name;
                _Insurance = insurance;
            }
            SaveCommand = new Command(() => Save());


        }

        private ICommand saveCommand;
        public ICommand SaveCommand
        {
            get;
        }


        private async void Save()
        {
            if (_Insurance != null)
            {
                await ValidateFormAsync();
                await CheckVehicleAsync();
                await CheckInsuranceCompanyAsync();
                await PlaySoundAsync();
                await ResetPageHeaderAsync();
                await SetNewInsuranceIdAsync();

                if (!_IsEditMode)
                    await AddVehicleInsuranceAsync();
                else
                    await UpdateVehicleInsuranceAsync();
            }
            else
            {
                _Navigation.InsertPageBefore(new StatusPopupPage(AlertMessage: JalvelixTexts.ThisFieldIsRequired, shouldDismissImmediately: true), _Navigation.NavigationStack[0]);
                await Task.Delay(900);
                await _Navigation.PopAsync(false);
            }
        }

    }
}
