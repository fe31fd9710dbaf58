/*
 * Backs the page that adds a new shop or edits an existing one. SaveCommand runs ExecuteSave,
 * which counts stored shops with the same name through the shop agent, then either adds or updates
 * the shop and pops the page. The name remembered when the shop is assigned lets edit mode tell a
 * kept name from a changed one.
 */
using System;
using FormsToolkit;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.Models;
using Xamarin.Forms;
using System.Windows.Input;
using Xamarin.Essentials;

namespace Jalvelix.ViewModels
{
    public class AddShopPageViewModel : ViewModelBase
    {
        INavigation _Navigation;
        IShopAgent _ShopAgent;
        ShopItem _Shop;
        string _PageHeaderInfo;
        IiOSSound _SoundPlayer;
        bool _IsEditMode;
        /// <summary>
        /// Name the shop had when it was last assigned. On save, it decides how many stored matches
        /// a name may have.
        /// </summary>
        string _OriginalName;
        ICommand saveCommand;
        public IiOSSound SoundPlayer { set => _SoundPlayer = value; }
        public bool IsEditMode { set => _IsEditMode = value; }
        /// <summary>
        /// Assigning a shop also resets the remembered name, so the duplicate check measures
        /// against the name this shop had on assignment.
        /// </summary>
        public ShopItem Shop { get => _Shop; set { _Shop = value; _OriginalName = value?.Name; } }
        public string PageHeaderInfo { set => _PageHeaderInfo = value; }

        public AddShopPageViewModel(INavigation Navigation, IShopAgent ShopAgent, bool isEditMode, ShopItem shop = null)
        {
            this._Navigation = Navigation;
            this._ShopAgent = ShopAgent;
            this._IsEditMode = isEditMode;
            // A null shop becomes a blank item, so the save path can read its name without a null
            // check.
            this._Shop = shop ?? new ShopItem();
            this._OriginalName = this._Shop.Name;
        }

        public ICommand SaveCommand => this.saveCommand ??
                                            (this.saveCommand = new Command(ExecuteSave));

        async void ExecuteSave()
        {
            // On iOS, SoundPlayer must have been set through its property before saving, since the
            // constructor does not set it.
            if (Device.RuntimePlatform.Equals(Device.iOS))
                _SoundPlayer.PlayBagCompletionSound();
            if (_IsEditMode)
            {
                int count = await _ShopAgent.GetShopsCountsByNameAsync(_Shop.Name);

                // A kept name is already stored once by the shop itself, so two matches mean a
                // duplicate; a changed name must match none. Renaming "A" to "B" while "B" exists
                // gives 1 >= 1 and stops; saving "A" unchanged gives 1 < 2 and updates.
                if (count >= (_Shop.Name == _OriginalName ? 2 : 1))
                { 
                    bool answer = await PageDialog.DisplayAlertAsync("The Error", "Thier is already a shop with this name! Please change name to more distinctive name.", "Ok", "Cancel");
                    return;
                }
                
                await _ShopAgent.UpdateShopAsync(_Shop.Shop);
                await _Navigation.PopAsync();
                return;
            }
            
            // A new shop may not share its name with any stored shop; any match shows the error
            // and leaves the page open.
            int countOfShops = await _ShopAgent.GetShopsCountsByNameAsync(_Shop.Name);
            
            if (countOfShops != 0)
            {
                bool answer =await PageDialog.DisplayAlertAsync("The Error", "Thier is already a shop with this name! Please change name to more distinctive name.", "Ok", "Cancel");
                return;
            }
            
            await _ShopAgent.AddShopAsync(_Shop.Shop);
            await _Navigation.PopAsync();
        }



    }
}
