using System;
using System.Linq;
using System.Threading.Tasks;
using FormsToolkit;
using FormsToolkit.ViewModels;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.Models;
using Xamarin.Forms;
using Jalvelix.Helpers;
using Jalvelix.Views;


namespace Jalvelix.ViewModels
{
    public class SelectShopPageViewModel : ViewModelBase
    {
        #region BackingFields       
        INavigation _Navigation;
        IShopAgent _ShopAgent;

        bool _NoRecordsFound;
        string _Message;

        ObservableRangeCollection<ShopItem> _ShopBag;
        
        ISelectableShopViewModel _ParentViewModel;
        #endregion

        #region Properties
        public string Message { set => SetProperty(ref _Message, value); }
        public ObservableRangeCollection<ShopItem> ShopBag { set => SetProperty(ref _ShopBag, value); }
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
                var Shops = (await _ShopAgent.GetAllShopsAsync()).ToList().Where(x=>x.IsActive == true);

                if (Shops.Count() > 0)
                {
                    _ShopBag.ReplaceRange(Shops.Select(c => new ShopItem
                    {
                        ShopId = c.ShopId,

                        Name = c.Name,
                        Address1 = c.Address1,
                        Address2 = c.Address2,
                        AddressMap = c.AddressMap,

                        IsActive = c.IsActive,
                        
                        Command = new TapCommand(async (shop) =>
                        {
                            if (!SetPropertyAndReturnHasChangedValue(ref shop, shop)) return;

                            if (Device.RuntimePlatform.Equals(Device.iOS))
                                ((AddSupportingDocumentPageViewModel)_ParentViewModel).SoundPlayer.UISaveSoundPlay();

                            await _Navigation.PopAsync();

                            ((AddSupportingDocumentPageViewModel)_ParentViewModel).SelectedShop = shop;
                        }),
                    }));
                }
                else
                {
                    _Message = "No records found!";
                }

                _NoRecordsFound = (_ShopBag.Count == 0);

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
