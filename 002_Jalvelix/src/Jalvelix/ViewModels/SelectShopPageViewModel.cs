/*
 * Lists the shops not marked deleted, so one can be picked for another view model. DoRefresh loads
 * shops from the agent, wraps each in a ShopItem with a tap command, and fills the bound
 * collection in one replace. Tapping an item plays a sound on iOS, pops this page and hands the
 * shop to the parent through its Shop property. Errors are logged and shown as an alert, and
 * IsBusy is cleared in every case.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FormsToolkit;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.Models;
using Xamarin.Forms;
using Jalvelix.Helpers;


namespace Jalvelix.ViewModels
{
    public class SelectShopPageViewModel : ViewModelBase
    {
        #region BackingFields       
        INavigation _Navigation;
        IShopAgent _ShopAgent;

        bool _NoRecordsFound;
        string _Message;

        ObservableRangeCollection<ShopItem> _ShopBag = new ObservableRangeCollection<ShopItem>();
        
        /// <summary>
        /// Receives the pick; its Shop setter runs after this page has been popped.
        /// </summary>
        ISelectableShopViewModel _ParentViewModel;
        #endregion

        #region Properties
        public string Message { set => SetProperty(ref _Message, value); }
        public ObservableRangeCollection<ShopItem> ShopBag { get => _ShopBag; set => SetProperty(ref _ShopBag, value); }
        public bool NoRecordsFound { set => SetProperty(ref _NoRecordsFound, value); }
        #endregion
        public SelectShopPageViewModel(INavigation navigation, IShopAgent shopAgent, ISelectableShopViewModel parentViewModel)
        {
            this._Navigation = navigation;
            this._ShopAgent = shopAgent;

            this._ParentViewModel = parentViewModel;
        }
        public async Task DoRefresh()
        {
            IsBusy = true;
            try
            {
                // Shops with IsDeleted true are filtered out here, so they never appear in the
                // picker.
                var Shops = (await _ShopAgent.GetShopsAsync()).ToList().Where(x=>x.IsDeleted == false);

                if (Shops.Count() > 0)
                {
                    // ReplaceRange swaps the whole contents at once, so items from an earlier
                    // refresh do not remain.
                    _ShopBag.ReplaceRange(Shops.Select(c => new ShopItem
                    {
                        Shop = c,

                        Name = c.Name,
                        Address = c.Address,
                        City = c.City,
                        FormattedAddress = $"{c.Address}, {c.City}",

                        IsDeleted = c.IsDeleted,
                        
                        Command = new TapCommand(async (shop) =>
                        {
                            if (!SetPropertyAndReturnHasChangedValue(ref shop, shop)) return;

                            if (Device.RuntimePlatform.Equals(Device.iOS))
                                DependencyService.Get<IiOSSound>().PlayBagCompletionSound();

                            // The pop is awaited before the parent gets the shop, so the parent's
                            // setter runs once this page is gone.
                            await _Navigation.PopAsync();

                            _ParentViewModel.Shop = shop;
                        }),
                    }));
                }
                else
                {
                    // Clearing stops stale items from showing when no shop, or only deleted shops,
                    // came back.
                    _ShopBag.Clear();
                    Message = "No records found!";
                }

                // Read from the collection after either branch, so it is true exactly when nothing
                // is listed.
                NoRecordsFound = (_ShopBag.Count == 0);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await PageDialog.AlertAsync(ex.Message, "Jalvelix", "OK");
                });
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
