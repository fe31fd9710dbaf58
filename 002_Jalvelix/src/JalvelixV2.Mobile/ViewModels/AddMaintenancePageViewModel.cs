using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.Contracts;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.MenuFunction;
using Jalvelix.Models;
using Xamarin.Forms;
using Jalvelix.UIHelpers;
using Jalvelix.Views;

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

        readonly List<Guid> _SelectedSupportingDocumentsIds = new List<Guid>();
        Guid _FolderName = Guid.Parse(FileHelper.PictureType);
        #endregion
        #region public property

        public IiOSSound SoundPlayer
        {
            get { return _SoundPlayer; }
            set
            {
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
        public AddMaintenancePageViewModel(Xamarin.Forms.INavigation Navigation, IMaintenanceAgent MaintenanceAgent, IVehicleAgent VehicleAgent, IShopAgent ShopAgent, bool isEditMode, MaintenanceItem maintenance = null)
        {
            _Navigation = Navigation;
            _MaintenanceAgent = MaintenanceAgent;
            _VehicleAgent = VehicleAgent;
            _ShopAgent = ShopAgent;

            IsEditMode = isEditMode;
            Maintenance = maintenance;

            PageHeaderInfo = isEditMode ? $"Editing {maintenance.Title}" : $"Enter information for {Maintenance.MaintenanceType.ToDescriptionString()} service";

            if (Device.RuntimePlatform == Device.iOS)
                SoundPlayer = DependencyService.Resolve<IiOSSound>();
            
            saveCommand = new RelayCommand(() => OnSaveCommand());
            
            LoadData();
        }

        #region Property methods

        async void LoadData()
        {
            await LoadPickers();

        }
        async Task LoadPickers()
        {
            VehicleBag = new ObservableRangeCollection<VehicleItem>(await _VehicleAgent.FetchVehicleByPredicate(x => x.Id == ((int)AppShellViewModel.CurrentVehicleId)));
            ShopBag = new ObservableRangeCollection<ShopItem>(await _ShopAgent.FetchShopByPredicate(x=>x.Id == Maintenance.ShopId));

            Title = $"Maintenance items for {VehicleBag[0]}";

            Vehicle = VehicleBag[0];
            Shop = ShopBag[0];

        }

        async Task OnSaveCommand()
        {
            App.IsOnline = await App.JalvelixService.InternetConnectionHelper.IsConnectionAvailable();
            if (!App.IsOnline)
            {
                FormValidatorHelpers.ShowGenericPopup(_Navigation,
                    TitleTextValidationHelpers.NoInternetAccessTitle,
                    MessageTextValidationHelpers.NoInternetConnectivity);
                return;
            }

            Guid CurrentVehicleId = (Guid)AppShellViewModel.CurrentVehicleModel.VehicleUUID;
            
            MaintenanceItem MIencapsulate = Maintenance;

            if (Content == null)
            {
                MIencapsulate.ImageName = null;
            }
            else
            {
                MIencapsulate.ImageName = Maintenance.MaintenanceType + FileHelper.PictureType;
            }

            await _MaintenanceAgent.UpdateMaintenance(MIencapsulate);
            ROUUpdateCloudSessionId();

            string supportingdocumentsuuids = string.Empty;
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

            UploadClass uploadClass = new UploadClass()
            {
                VehicleId = CurrentVehicleId,
                StorageFolderName = AppShellViewModel.CurrentVehicleId.ToString(),
                ExtraId = Maintenance.Id.ToString(),
                Record = MIencapsulate.MaintenanceType.ToString(),
                CardId = MIencapsulate.MaintenanceType,
                OrigFilePath = null,
                Content = Content,
                Context =$"{App.Context} {string.Join(Environment.NewLine, MIencapsulate.json)}, {supportingdocumentsuuids}"
            };
            
            var response = await JalvelixSettingsAgent.SaveImage(uploadClass, Maintenance);
            
            if (response)
            {
                UploadClass uploadClassSupportingDocuments = new UploadClass()
                {
                    VehicleId = CurrentVehicleId,
                    CardId = MIencapsulate.MaintenanceType,
                    Record = MIencapsulate.MaintenanceType.ToString(),
                    Context = string.Empty,
                    StorageFolderName = AppShellViewModel.CurrentVehicleId.ToString(),
                    ExtraId = Maintenance.Id.ToString()
                };
                var result1 = await ROUAddSupportDocumentWithMaintenanceMedia(uploadClassSupportingDocuments, SelectedSupportingDocumentsIds);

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
