/*
 * Backs a page that creates or edits one maintenance record. The constructor takes the record
 * passed in, or makes a new one, and copies its id, description and service date into the page
 * state. It then starts loading vehicles and shops in the background to fill the pickers. The save
 * command writes the picked vehicle, shop and description back into that same record and validates
 * it. It then adds or updates the record through the maintenance agent, attaches the chosen
 * supporting documents and reports the outcome in a popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;
using Jalvelix.UIHelpers;

namespace Jalvelix.ViewModels
{
    public partial class AddMaintenancePageViewModel : ViewModelBase, ISelectableVehicleViewModel, ISelectableShopViewModel, ISelectableContentViewModel, ISelectableSupportDocumentViewModel
    {
        #region private field

        Xamarin.Forms.INavigation _Navigation;
        IMaintenanceAgent _MaintenanceAgent;
        IVehicleAgent _VehicleAgent;
        IShopAgent _ShopAgent;
        MaintenanceItem _Maintenance;
        string _PageHeaderInfo;
        ObservableRangeCollection<VehicleItem> _VehicleBag;
        ObservableRangeCollection<ShopItem> _ShopBag;
        VehicleItem _Vehicle;
        ShopItem _Shop;
        bool _IsShowForm;
        string _Content;
        bool _IsConfigured;

        IiOSSound _SoundPlayer;
        bool _IsEditMode;

        /// <summary>
        /// Readonly and handed out as the same instance by SelectedSupportingDocumentsIds, so other
        /// code adds ids to this list directly; it is never replaced.
        /// </summary>
        readonly List<Guid> _SelectedSupportingDocumentsIds = new List<Guid>();
        /// <summary>
        /// Starts as a fresh Guid so that a new record can take it as its id; the constructor then
        /// overwrites it with the record's id.
        /// </summary>
        Guid _FolderName = Guid.NewGuid();
        #endregion
        #region public property

        public IiOSSound SoundPlayer
        {
            get { return _SoundPlayer; }
            set
            {
                // Each setter returns early when the value is unchanged (compared with ==), so
                // bindings get no redundant change notifications.
                if (_SoundPlayer == value)
                    return;
                _SoundPlayer = value;
                OnPropertyChanged(nameof(SoundPlayer));
            }
        }

        public bool IsEditMode
        {
            get { return _IsEditMode; }
            set
            {
                if (_IsEditMode == value)
                    return;
                _IsEditMode = value;

                OnPropertyChanged(nameof(IsEditMode));
            }
        }

        public bool IsShowForm
        {
            get { return _IsShowForm; }
            set
            {
                if (_IsShowForm == value)
                    return;
                _IsShowForm = value;

                OnPropertyChanged(nameof(IsShowForm));
            }
        }

        #region ISelectableViewModel
        public string Content
        {
            get { return _Content; }
            set
            {
                // Setting Content also recomputes IsConfigured (true for any non-empty text) and
                // raises change notifications for both, so a view bound only to IsConfigured still
                // refreshes.
                if (_Content == value)
                    return;
                _Content = value;
                _IsConfigured = !string.IsNullOrEmpty(_Content);
                OnPropertyChanged(nameof(Content));
                OnPropertyChanged(nameof(IsConfigured));
            }
        }

        public MaintenanceItem Maintenance
        {
            get { return _Maintenance; }
            set
            {
                if (_Maintenance == value)
                    return;
                _Maintenance = value;
                OnPropertyChanged(nameof(Maintenance));
            }
        }
        public VehicleItem Vehicle
        {
            get { return _Vehicle; }
            set
            {
                if (_Vehicle == value)
                    return;
                _Vehicle = value;
                OnPropertyChanged(nameof(Vehicle));
            }
        }

        public ShopItem Shop
        {
            get { return _Shop; }
            set
            {
                if (_Shop == value)
                    return;
                _Shop = value;

                OnPropertyChanged(nameof(Shop));
            }
        }
        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get { return _VehicleBag; }
            set
            {
                if (_VehicleBag == value)
                    return;
                _VehicleBag = value;
                OnPropertyChanged(nameof(VehicleBag));
            }
        }
        public ObservableRangeCollection<ShopItem> ShopBag
        {
            get { return _ShopBag; }
            set
            {
                if (_ShopBag == value)
                    return;
                _ShopBag = value;
                OnPropertyChanged(nameof(ShopBag));
            }
        }

        public string PageHeaderInfo
        {
            get { return _PageHeaderInfo; }
            set
            {
                if (_PageHeaderInfo == value)
                    return;
                _PageHeaderInfo = value;
                OnPropertyChanged(nameof(PageHeaderInfo));
            }
        }
        public bool IsConfigured
        {
            get { return _IsConfigured; }
            set
            {
                if (_IsConfigured == value)
                    return;
                _IsConfigured = value;

                OnPropertyChanged(nameof(IsConfigured));
            }
        }
        /// <summary>
        /// Only a getter exists, so callers cannot swap the list, only change its contents.
        /// </summary>
        public List<Guid> SelectedSupportingDocumentsIds => _SelectedSupportingDocumentsIds;

        public Guid FolderName
        {
            get { return _FolderName; }
            set
            {
                if (_FolderName == value)
                    return;
                _FolderName = value;
                OnPropertyChanged(nameof(FolderName));
            }
        }

        ICommand saveCommand;
        public ICommand SaveCommand => saveCommand;

        #endregion

        #endregion
        /// <summary>
        /// When maintenance is null a new item is built, so edit mode is meant to come with an
        /// existing record.
        /// </summary>
        public AddMaintenancePageViewModel(Xamarin.Forms.INavigation Navigation, IMaintenanceAgent MaintenanceAgent, IVehicleAgent VehicleAgent, IShopAgent ShopAgent, bool isEditMode, MaintenanceItem maintenance = null)
        {
            _Navigation = Navigation;
            _MaintenanceAgent = MaintenanceAgent;
            _VehicleAgent = VehicleAgent;
            _ShopAgent = ShopAgent;

            IsEditMode = isEditMode;
            Maintenance = maintenance ?? new MaintenanceItem { Id = _FolderName };
            FolderName = Maintenance.Id;
            Content = Maintenance.Description;
            // Id and ParentId are both the folder name, and the service date is formatted as
            // year-month-day, e.g. 2-digit month and day with dashes.
            Selected = new SelectableSupportDocumentViewModel { Id = FolderName, ParentId = FolderName, DateDone = Maintenance.ServiceDate.ToString("yyyy-MM-dd") };

            PageHeaderInfo = isEditMode ? $"Editing {maintenance.Name}" : $"Enter information for {Resources.AppResources.Maintenance.ToLower()} service";

            // SoundPlayer is resolved only on iOS and stays null on other platforms.
            if (Device.RuntimePlatform == Device.iOS)
                SoundPlayer = DependencyService.Resolve<IiOSSound>();
            
            saveCommand = new Command(() => OnSaveCommand());
            
            // LoadData is async void and is not awaited, so the constructor returns before the
            // pickers are filled; Vehicle, Shop and the bags stay null until loading completes.
            LoadData();
        }

        #region Property methods

        async void LoadData()
        {
            await LoadPickers();

        }
        async Task LoadPickers()
        {
            // Vehicles are wrapped through the VehicleItem constructor, while shops are wrapped by
            // setting ShopItem.Shop.
            VehicleBag = new ObservableRangeCollection<VehicleItem>((await _VehicleAgent.GetVehiclesAsync()).Select(x => new VehicleItem(x)));
            ShopBag = new ObservableRangeCollection<ShopItem>((await _ShopAgent.GetShopsAsync()).Select(x => new ShopItem { Shop = x }));

            // The title always names the first vehicle in the list, not the selected one; with no
            // vehicles the name part is empty.
            Title = $"Maintenance items for {VehicleBag.FirstOrDefault()?.Name}";

            // Selection falls back in order: the vehicle whose id matches the record, then the
            // primary vehicle, then the first one; with an empty list it stays null. Shops follow
            // the same chain.
            Vehicle = VehicleBag.FirstOrDefault(x => x.Id == Maintenance.VehicleId) ?? VehicleBag.FirstOrDefault(x => x.IsPrimaryVehicle) ?? VehicleBag.FirstOrDefault();
            Shop = ShopBag.FirstOrDefault(x => x.Id == Maintenance.ShopId) ?? ShopBag.FirstOrDefault(x => x.IsPrimaryShop) ?? ShopBag.FirstOrDefault();

        }

        async Task OnSaveCommand()
        {
            // With no vehicle or shop selected the record stores Guid.Empty for that id.
            Guid CurrentVehicleId = Vehicle?.Id ?? Guid.Empty;
            
            // Maintenance is modified in place, so its changes stay on the bound item even when
            // validation later fails.
            MaintenanceItem maintenance = Maintenance;
            maintenance.VehicleId = CurrentVehicleId;
            maintenance.ShopId = Shop?.Id ?? Guid.Empty;

            if (Content == null)
            {
                maintenance.Description = string.Empty;
            }
            else
            {
                maintenance.Description = Content;
            }

            // Old errors are cleared before validating, so only problems from this attempt are
            // counted; only the first error is shown and saving stops.
            maintenance.Errors.Clear();
            maintenance.Validate();
            if (maintenance.Errors.Count > 0)
            {
                await iOSDialogService.ShowAlert(maintenance.Errors[0]);
                return;
            }

            // Edit mode only updates the record; the document ids are passed to the agent only
            // when adding.
            var saved = IsEditMode ? await _MaintenanceAgent.UpdateMaintenanceAsync(maintenance.Maintenance)
                                   : await _MaintenanceAgent.AddMaintenanceAsync(maintenance.Maintenance, SelectedSupportingDocumentsIds);

            string supportingdocumentsuuids = string.Empty;
            // Builds a pipe-separated id string: one id gives just that id, while ids a and b give
            // "a|b|" and then the trailing pipe is removed to leave "a|b".
            if (SelectedSupportingDocumentsIds != null && SelectedSupportingDocumentsIds.Count > 0)
            {
                if (SelectedSupportingDocumentsIds.Count == 1)
                    supportingdocumentsuuids =  SelectedSupportingDocumentsIds.FirstOrDefault().ToString();
                else
                {
                    foreach (var docuuid in SelectedSupportingDocumentsIds)
                    {
                        supportingdocumentsuuids += $"{docuuid}|";
                    }
                    supportingdocumentsuuids = supportingdocumentsuuids.Remove(supportingdocumentsuuids.Length - 1);
                }
            }

            // A positive count from the agent is treated as success.
            var response = saved > 0;
            
            if (response)
            {
                // Runs only after a successful save; its result picks which message appears, but
                // the record is saved either way.
                var result1 = await ROUAddSupportDocumentWithMaintenanceMedia(SelectedSupportingDocumentsIds);

                if (result1)
                {
                    FormValidatorHelpers.ShowGenericPopup(_Navigation,
                        TitleTextValidationHelpers.ServiceTitle,
                        "Maintenance and supporting documents have been successfully updated");
                }
                else
                {
                    FormValidatorHelpers.ShowGenericPopup(_Navigation,
                        TitleTextValidationHelpers.ServiceTitle,
                        "Maintenance has been Updated Successfully while Supporting Documents have not.");
                }

                // The page closes only after a successful save; on failure the user stays on the
                // form and the entered data is kept.
                await _Navigation.PopAsync();
            }
            else
            {
                FormValidatorHelpers.ShowGenericPopup(_Navigation,
                    TitleTextValidationHelpers.ServiceTitle,
                    "Maintenance has not been Updated.");
            }
        }
        #endregion
    }
}
