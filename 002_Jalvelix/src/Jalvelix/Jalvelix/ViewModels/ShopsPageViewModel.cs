using System;
using System.Collections.Generic;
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
    public class ShopsPageViewModel : ViewModelBase
    {
        #region BackingFields
        IShopAgent _ShopAgent;
        INavigation _Navigation;

        ObservableRangeCollection<ShopItem> _ShopBag;

        bool _NoRecordsFound;
        string _Message;
        #endregion

        #region Properties
        public string Message { set => SetProperty(ref _Message, value); }
        public bool NoRecordsFound { set => SetProperty(ref _NoRecordsFound, value); }
        public ObservableRangeCollection<ShopItem> ShopBag { set => SetProperty(ref _ShopBag, value); }
        #endregion

        public ShopsPageViewModel(IShopAgent ShopAgent, INavigation navigation)
        {
            this._ShopAgent = ShopAgent;
            this._Navigation = navigation;
        }
        public async Task DoRefresh()
        {
            IsBusy = true;
            
            try
            {
                var Shops = await _ShopAgent.GetAllShopsAsync();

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
                                Action rename = EditAddShopsPageAction(shop);
                                Action delete = DeleteSelectedShop(shop);
                                await ActionSheet.Show("Shop Action", rename, delete);
                            }),
                        }
                    ));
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

        private Action EditAddShopsPageAction(ShopItem shop)
        {
            return new Action("Edit", async () => 
            {
                if (!SetPropertyAndReturnHasChangedValue(ref shop, shop)) return;
                
                AddShopPageViewModel AddShopVM = new AddShopPageViewModel(_Navigation, _ShopAgent, true, shop)
                {
                    IsEditMode = true,
                    
                    Shop = shop,

                    PageHeaderInfo = $"{shop.Name} Shop",
                };
                var AddShopPage = new AddShopsPage()
                {
                    BindingContext = AddShopVM
                };

                await _Navigation.PushModalAsync(AddShopPage);
            });
        }

        private Action DeleteSelectedShop(ShopItem shop)
        {
            return new Action("Delete",DestructionMode.Default ,async () => 
                {
                    try
                    {
                        var answer = await PageDialog.DisplayAlertAsync("Warning", $"Do you really want to delete this shop - {shop.Name}?", "Yes", "No");

                        if (!SetPropertyAndReturnHasChangedValue(ref shop, shop)) return;
                        if (!answer) return;

                        var shopChildren = await _ShopAgent.GetAllSupportingDocumentsWithMatchingShopIdAsync(shop.ShopId);
                        
                        if(shopChildren.Count() > 0)
                        {
                            await PageDialog.AlertAsync($"You sill have a {shopChildren.Count()} suporting document still registered to this shop! Please revisit supporting documents and update or delete those supporting documents before deleting this shop.", 
                                                        "Error", "OK");
                            return;
                        }

                        var countOfShops = await _ShopAgent.GetShopsCountsByNameAsync(shop.Name);

                        if (countOfShops <= 1)
                        {
                            var answer2 = await PageDialog.DisplayAlertAsync("The Error!", "Thier has to be atleast one shop for this app work optimaly. Please change name of existing shop if you still want to use this name.", "OK","Cancel");
                            return;
                        }

                        await _ShopAgent.DeleteShopAsync(shop);


                        if (_ShopBag.Contains(shop))
                        {
                            _ShopBag.Remove(shop);
                        }

                         if (shop.Name == App.Database.GetPreference().DefaultShop)
                        {
                            Preference _Preference = await App.Database.GetPreferenceAsync();

                            _Preference.DefaultShop = (await App.Database.GetAllShopsAsync()).ToList()[0].Name;

                            await App.Database.UpdatePreferenceAsync(_Preference);
                        }

                        await DoRefresh();

                        return;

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
                });
        }
    }
}
