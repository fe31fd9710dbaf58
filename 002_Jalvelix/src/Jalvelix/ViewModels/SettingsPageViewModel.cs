/*
 * Builds the settings rows and ties the default-shop row to the stored shops. ConfigureSettings
 * fills the rows, each with a tap command that opens the shop picker or the document page, and
 * reads the CloudKit sync flag from preferences. The picker is given this view model as its
 * parent, so a pick lands in the Shop setter. That setter marks the shop as primary in storage and
 * then writes its name into the second row. The three-argument constructor also shows the current
 * primary shop's name at start-up.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Models;
using Jalvelix.Helpers;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Jalvelix.Pages;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public partial class SettingsPageViewModel : ViewModelBase, ISelectableShopViewModel
    {
        #region BackingFields
        private ObservableCollection<SettingsItem> _SettingsItemsBag;
        private ObservableCollection<SettingsItem> _CloudKitItemsBag;
        private ObservableCollection<SettingsItem> _IAPItemsBag;
        private IPreferenceAgent _PreferenceAgent;
        Boolean _IsCloudKitSync;
        private IShopAgent _ShopAgent;
        private INavigation _Navigation;
        private ShopItem _Shop;
        #endregion
        #region Properties

        public ObservableCollection<SettingsItem> SettingsItemsBag
        {
            get => _SettingsItemsBag;
            set => SetProperty(ref _SettingsItemsBag, value);
        }

        public ObservableCollection<SettingsItem> CloudKitItemsBag
        {
            get => _CloudKitItemsBag;
            set => SetProperty(ref _CloudKitItemsBag, value);
        }

        public ObservableCollection<SettingsItem> IAPItemsBag
        {
            get => _IAPItemsBag;
            set => SetProperty(ref _IAPItemsBag, value);
        }

        public Boolean IsCloudKitSync
        {
            get => _IsCloudKitSync;
            set => SetProperty(ref _IsCloudKitSync, value);
        }

        /// <summary>
        /// The default shop: the shop picked becomes it.
        /// </summary>
        public ShopItem Shop
        {
            get => _Shop;
            set
            {
                _Shop = value;
                // The storage update is started but not awaited, so the setter returns at once and
                // the row changes only when the task finishes.
                _ = SetDefaultShopAsync(value);
            }
        }
        #endregion


        /// <summary>
        /// This constructor leaves the shop agent and navigation unset. Rows that push pages or
        /// read shops need the three-argument constructor.
        /// </summary>
        public SettingsPageViewModel(IPreferenceAgent PreferenceAgent) 
        {
            this._PreferenceAgent = PreferenceAgent;
            ConfigureSettings();           
        }

        public SettingsPageViewModel(IPreferenceAgent PreferenceAgent, IShopAgent ShopAgent, INavigation Navigation) : this(PreferenceAgent)
        {
            this._ShopAgent = ShopAgent;
            this._Navigation = Navigation;
            // Runs after the chained constructor has built the rows, since it writes into the row
            // at index 1.
            _ = ShowDefaultShopAsync();
        }

        private void ConfigureSettings() 
        {
            
            // A row's KeyName decides which collection it goes into. Rows keyed "General" fill
            // SettingsItemsBag.
            var SettingsBag = new ObservableCollection<SettingsItem>()
            {
                new SettingsItem() {
                    Name = "Default Shop",
                    ChoosenOption = "Default Shop",
                    KeyName = "General",
                    Command = new TapCommand(Go_To_DefaultShopPage) 
                },
                new SettingsItem() {
                    Name = "Select Default Shop",
                    ChoosenOption = "Shop 1",
                    KeyName = "General",
                    Command = new TapCommand(Go_To_Select_Shop) 
                },

                new SettingsItem() {
                    Name = "Default Document",
                    ChoosenOption = "Default Supporting Document",
                    KeyName = "General",
                    Command = new TapCommand(Go_To_DefaultDocumentPage)
                },
                new SettingsItem() {
                    Name = "Select Default Supporting Document",
                    ChoosenOption = "Support Doc 1",
                    KeyName = "General",
                    Command = new TapCommand(Go_To_Select_SD)
                },
            };

            _SettingsItemsBag = new ObservableCollection<SettingsItem>(SettingsBag.Where(tc => tc.KeyName == "General"));

            // On Android the CloudKit and IAP collections are not created and stay null.
            if(!DeviceInfo.Platform.Equals(DevicePlatform.Android))
            {
                _CloudKitItemsBag = new ObservableCollection<SettingsItem>(SettingsBag.Where(tc => tc.KeyName == "CloudKit"));
                _IAPItemsBag = new ObservableCollection<SettingsItem>(SettingsBag.Where(tc => tc.KeyName == "iAPs"));
            }

            // Not awaited, so IsCloudKitSync is set some time after the constructor returns.
            GetPreferences();
            
        }


        private async Task GetPreferences()
        {
            Preference _Preferences = await _PreferenceAgent.GetAllPreferencesAsync();

            IsCloudKitSync = _Preferences.IsCloudKitSync;

        }

        #region Rows

        /// <summary>
        /// The shop picker; the shop picked becomes the default shop.
        /// </summary>
        private async Task Go_To_DefaultShopPage()
        {
            // Passing this view model as parent routes the picked shop into the Shop setter.
            await _Navigation.PushAsync(new SelectShopPage(this));
        }

        private async Task Go_To_Select_Shop()
        {
            await _Navigation.PushAsync(new SelectShopPage(this));
        }

        /// <summary>
        /// The document page, with the default shop's documents.
        /// </summary>
        private async Task Go_To_DefaultDocumentPage()
        {
            await OpenDefaultDocumentsAsync();
        }

        private async Task Go_To_Select_SD()
        {
            await OpenDefaultDocumentsAsync();
        }

        /// <summary>
        /// Makes the shop the primary (default) one, and the others not, and shows it on its row.
        /// </summary>
        private async Task SetDefaultShopAsync(ShopItem shop)
        {
            // For each stored shop, the primary flag should be true only for the picked shop's Id.
            // Shops already matching are skipped, so only changed shops are written. With shops 1
            // (primary), 2 and 3, picking 3 sets shop 1 false, skips shop 2 and sets shop 3 true:
            // two updates.
            foreach (var other in await _ShopAgent.GetShopsAsync())
            {
                if (other.IsPrimaryShop == (other.Id == shop.Shop.Id))
                    continue;

                other.IsPrimaryShop = other.Id == shop.Shop.Id;
                await _ShopAgent.UpdateShopAsync(other);
            }

            await ShowDefaultShopAsync();
        }

        /// <summary>
        /// The default shop's name on the row that picks it.
        /// </summary>
        private async Task ShowDefaultShopAsync()
        {
            // Takes the first shop flagged primary; if none is flagged, the row keeps its text.
            var shop = (await _ShopAgent.GetShopsAsync()).FirstOrDefault(s => s.IsPrimaryShop);

            // Index 1 is the "Select Default Shop" row, second in the order ConfigureSettings adds
            // the rows.
            if (shop != null)
                _SettingsItemsBag[1].ChoosenOption = shop.Name;
        }

        #endregion

    }
}
