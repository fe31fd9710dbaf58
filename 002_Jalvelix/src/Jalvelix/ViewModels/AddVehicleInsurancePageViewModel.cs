/*
 * Supports the page for adding or editing a vehicle insurance, where the user picks a vehicle and
 * an insurance company from two lists. The constructor stores the navigation, the three agents and
 * the edit flag, takes an existing insurance when one is passed, and wires SaveCommand to Save.
 * LoadVehiclesAndInsuranceCompaniesAsync fills both lists from the agents and, for each selection
 * that is still null, picks the entry whose id matches the insurance's stored id. Save then awaits
 * a fixed chain of check and preparation steps before it adds or updates. The selected vehicle,
 * the selected company and the insurance item are state shared by those steps.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.EF.Models;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using Jalvelix.Models;
using JalvelixTexts = Jalvelix.Resources.Texts.Texts;
using Jalvelix.Helpers;
using Jalvelix.Pages;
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
        /// <summary>
        /// Created once; the loader replaces its contents in place with ReplaceRange and keeps the
        /// same instance, while assigning VehicleBag swaps in a different instance.
        /// </summary>
        private ObservableRangeCollection<VehicleItem> _VehicleBag = new ObservableRangeCollection<VehicleItem>();
        private ObservableRangeCollection<InsuranceCompanyItem> _InsuranceCompanyBag = new ObservableRangeCollection<InsuranceCompanyItem>();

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
            get => _Vehicle;
            set
            {

                _Vehicle = value;
            }
        }

        public InsuranceCompanyItem InsuranceCompany
        {
            get => _InsuranceCompany;
            set
            {

                _InsuranceCompany = value;
            }
        }
        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get => _VehicleBag;
            set
            {
                _VehicleBag = value;
            }
        }
        public ObservableRangeCollection<InsuranceCompanyItem> InsuranceCompanyBag
        {
            get => _InsuranceCompanyBag;
            set
            {
                _InsuranceCompanyBag = value;
            }
        }

        public VehicleInsuranceItem Insurance
        {
            get => _Insurance;
            set
            {

                _Insurance = value;
            }
        }

        public string PageHeaderInfo
        {
            get => _PageHeaderInfo;
            set
            {
                _PageHeaderInfo = value;
            }
        }

        /// <summary>
        /// insurance is null for a new entry: the header then stays null and the blank
        /// VehicleInsuranceItem from the field initializer is kept, and its ids are what the loader
        /// matches against.
        /// </summary>
        public AddVehicleInsurancePageViewModel(INavigation Navigation, IVehicleInsuranceAgent VehicleInsuranceAgent, IVehicleAgent VehicleAgent, IInsuranceCompanyAgent InsuranceCompanyAgent, bool isEditMode, VehicleInsuranceItem insurance = null)
        {
            VehicleIsVisible = true;
            _Navigation = Navigation;
            _VehicleInsuranceAgent = VehicleInsuranceAgent;
            _VehicleAgent = VehicleAgent;
            _InsuranceCompanyAgent = InsuranceCompanyAgent;
            _IsEditMode = isEditMode;
            if (insurance != null)
            {
                _PageHeaderInfo = insurance.VehicleName;
                _Insurance = insurance;
            }
            SaveCommand = new Command(() => Save());


        }

        /// <summary>
        /// The vehicles and the insurance companies to choose from; an insurance that is edited keeps its own.
        /// </summary>
        public async Task LoadVehiclesAndInsuranceCompaniesAsync()
        {
            // Each agent result is wrapped before it enters a list: vehicles through the
            // VehicleItem constructor, and companies by setting the InsuranceCompany property of a
            // new item.
            VehicleBag.ReplaceRange((await _VehicleAgent.GetVehiclesAsync()).Select(v => new VehicleItem(v)));
            InsuranceCompanyBag.ReplaceRange((await _InsuranceCompanyAgent.GetInsuranceCompaniesAsync()).Select(c => new InsuranceCompanyItem { InsuranceCompany = c }));

            // ??= keeps a vehicle that is already selected, so running the loader again does not
            // overwrite a choice. Otherwise it takes the first vehicle whose Id equals the
            // insurance's VehicleId: with VehicleId 7 and bag ids 3 and 7, the item with Id 7 is
            // picked. With no match it stays null.
            _Vehicle ??= VehicleBag.FirstOrDefault(v => v.Id == _Insurance.VehicleId);
            // The same rule applies to the company, matched on InsuranceCompanyId.
            _InsuranceCompany ??= InsuranceCompanyBag.FirstOrDefault(c => c.Id == _Insurance.InsuranceCompanyId);
        }

        private ICommand saveCommand;
        public ICommand SaveCommand
        {
            get;
        }


        private async void Save()
        {
            // _Insurance starts non-null, so this branch is skipped only after the Insurance
            // property has been set to null.
            if (_Insurance != null)
            {
                // The steps run one after another in this order, each awaited before the next. The
                // new-id step therefore runs after the vehicle and company checks, the sound and
                // the header reset, and the add or update comes last.
                await ValidateFormAsync();
                await CheckVehicleAsync();
                await CheckInsuranceCompanyAsync();
                await PlaySoundAsync();
                await ResetPageHeaderAsync();
                await SetNewInsuranceIdAsync();

                // false awaits the add step and true awaits the update step; the flag comes from
                // the constructor or a later IsEditMode assignment.
                if (!_IsEditMode)
                    await AddVehicleInsuranceAsync();
                else
                    await UpdateVehicleInsuranceAsync();
            }
            else
            {
                // Inserts a required-field popup before the first page of the navigation stack,
                // waits 900 ms, then pops the top page without animation.
                _Navigation.InsertPageBefore(new StatusPopupPage(AlertMessage: JalvelixTexts.ThisFieldIsRequired, shouldDismissImmediately: true), _Navigation.NavigationStack[0]);
                await Task.Delay(900);
                await _Navigation.PopAsync(false);
            }
        }

    }
}
