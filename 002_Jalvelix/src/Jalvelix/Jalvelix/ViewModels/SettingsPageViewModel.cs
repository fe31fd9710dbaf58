using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Models;
using Jalvelix.Helpers;
using System.Collections.ObjectModel;
using Jalvelix.Views;
using Xamarin.Essentials;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Services;

namespace Jalvelix.ViewModels
{
    public class SettingsPageViewModel : ViewModelBase
    {
        #region BackingFields
        private ObservableCollection<SettingsItem> _SettingsItemsBag;
        private ObservableCollection<SettingsItem> _CloudKitItemsBag;
        private ObservableCollection<SettingsItem> _IAPItemsBag;
        private IPreferenceAgent _PreferenceAgent;
        Boolean _IsCloudKitSync;
        #endregion
        #region Properties

        public ObservableCollection<SettingsItem> SettingsItemsBag
        {
            set => SetProperty(ref _SettingsItemsBag, value);
        }

        public ObservableCollection<SettingsItem> CloudKitItemsBag
        {
            set => SetProperty(ref _CloudKitItemsBag, value);
        }

        public ObservableCollection<SettingsItem> IAPItemsBag
        {
            set => SetProperty(ref _IAPItemsBag, value);
        }

        public Boolean IsCloudKitSync
        {
            set => SetProperty(ref _IsCloudKitSync, value);
        }
        #endregion


        public SettingsPageViewModel(IPreferenceAgent PreferenceAgent) 
        {
            this._PreferenceAgent = PreferenceAgent;
            ConfigureSettings();           
        }

        private void ConfigureSettings() 
        {
            
            var SettingsBag = new ObservableCollection<SettingsItem>()
            {
                new SettingsItem() {
                    Name = "Default Shop",
                    ChoosenOption = "Default Shop",
                    Command = new TapCommand(Go_To_DefaultShopPage) 
                },
                new SettingsItem() {
                    Name = "Select Default Shop",
                    ChoosenOption = "Shop 1",
                    Command = new TapCommand(Go_To_Select_Shop) 
                },

                new SettingsItem() {
                    Name = "Default Document",
                    ChoosenOption = "Default Supporting Document",
                    Command = new TapCommand(Go_To_DefaultDocumentPage)
                },
                new SettingsItem() {
                    Name = "Select Default Supporting Document",
                    ChoosenOption = "Support Doc 1",
                    Command = new TapCommand(Go_To_Select_SD)
                },
            };

            _SettingsItemsBag = new ObservableCollection<SettingsItem>(SettingsBag.Where(tc => tc.KeyName == "General"));

            if(!DeviceInfo.Platform.Equals(DevicePlatform.Android))
            {
                _CloudKitItemsBag = new ObservableCollection<SettingsItem>(SettingsBag.Where(tc => tc.KeyName == "CloudKit"));
                _IAPItemsBag = new ObservableCollection<SettingsItem>(SettingsBag.Where(tc => tc.KeyName == "iAPs"));
            }

            GetPreferences();
            
        }


        private async Task GetPreferences()
        {
            Preference _Preferences = await _PreferenceAgent.GetAllPreferencesAsync();

            _IsCloudKitSync = _Preferences.IsCloudKitSync;

        }

    }
}
