/*
 * Lists all stored shops and gives each an action sheet with Edit and Delete. DoRefresh wraps each
 * shop from the agent in a ShopItem whose tap command builds both actions for that item. Edit
 * opens the add-shop page in edit mode with a view model built here. Delete confirms first, then
 * refuses when documents still reference the shop or when it is the only one. Otherwise it removes
 * the shop, moves the primary flag to another shop if needed, and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FormsToolkit;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.Models;
using Xamarin.Forms;
using Jalvelix.Helpers;
using Jalvelix.Pages;

namespace Jalvelix.ViewModels
{
    public class ShopsPageViewModel : ViewModelBase
    {
        #region BackingFields
        IShopAgent _ShopAgent;
        INavigation _Navigation;

        ObservableRangeCollection<ShopItem> _ShopBag = new ObservableRangeCollection<ShopItem>();

        bool _NoRecordsFound;
        string _Message;
        #endregion

        #region Properties
        public string Message { set => SetProperty(ref _Message, value); }
        public bool NoRecordsFound { set => SetProperty(ref _NoRecordsFound, value); }
        public ObservableRangeCollection<ShopItem> ShopBag { get => _ShopBag; set => SetProperty(ref _ShopBag, value); }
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
                // Deleted-flagged shops are not filtered here, so every shop the agent returns is
                // listed.
                var Shops = await _ShopAgent.GetShopsAsync();

                if (Shops.Count() > 0)
                {
                    // ReplaceRange swaps the whole contents in one step.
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
                                // Both actions capture this item, so the sheet acts on the shop
                                // that was tapped.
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
                
                // The initializer sets the shop again after the constructor. The Shop setter
                // records its current name as the original for the duplicate check, and
                // SoundPlayer is supplied so iOS saves can play the sound.
                AddShopPageViewModel AddShopVM = new AddShopPageViewModel(_Navigation, _ShopAgent, true, shop)
                {
                    IsEditMode = true,
                    SoundPlayer = DependencyService.Get<IiOSSound>(),
                    
                    Shop = shop,

                    PageHeaderInfo = $"{shop.Name} Shop",
                };
                var AddShopPage = new AddShopPage(true, shop)
                {
                    BindingContext = AddShopVM
                };

                await _Navigation.PushAsync(AddShopPage);
            });
        }

        private Action DeleteSelectedShop(ShopItem shop)
        {
            return new Action("Delete",DestructionMode.Default ,async () => 
                {
                    try
                    {
                        // The answer is only acted on after the next check; a "No" ends the action
                        // before documents are queried.
                        var answer = await PageDialog.DisplayAlertAsync("Warning", $"Do you really want to delete this shop - {shop.Name}?", "Yes", "No");

                        if (!SetPropertyAndReturnHasChangedValue(ref shop, shop)) return;
                        if (!answer) return;

                        // A shop that supporting documents still reference cannot be deleted; the
                        // number of such documents is shown to the user.
                        var shopChildren = await _ShopAgent.GetAllSupportingDocumentsWithMatchingShopIdAsync(shop.Id);
                        
                        if(shopChildren.Count() > 0)
                        {
                            await PageDialog.AlertAsync($"You sill have a {shopChildren.Count()} suporting document still registered to this shop! Please revisit supporting documents and update or delete those supporting documents before deleting this shop.", 
                                                        "Error", "OK");
                            return;
                        }

                        // The count includes this shop, so deleting needs at least two shops. With
                        // one shop, the message is shown and nothing changes.
                        var countOfShops = (await _ShopAgent.GetShopsAsync()).Count();

                        if (countOfShops <= 1)
                        {
                            var answer2 = await PageDialog.DisplayAlertAsync("The Error!", "Thier has to be atleast one shop for this app work optimaly. Please change name of existing shop if you still want to use this name.", "OK","Cancel");
                            return;
                        }

                        await _ShopAgent.DeleteShopAsync(shop.Shop);


                        // Removes the item from the bound list at once, before the list is
                        // reloaded.
                        if (_ShopBag.Contains(shop))
                        {
                            _ShopBag.Remove(shop);
                        }

                         // If the deleted shop was the default, the first shop the agent returns
                         // becomes primary. The earlier check that at least two shops existed
                         // leaves one to take the flag.
                         if (shop.IsPrimaryShop)
                        {
                            Shop defaultShop = (await _ShopAgent.GetShopsAsync()).ToList()[0];

                            defaultShop.IsPrimaryShop = true;

                            await _ShopAgent.UpdateShopAsync(defaultShop);
                        }

                        // Reloads from storage so the list shows the updated primary flags.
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
                        // Runs on every exit, including the early returns and errors.
                        IsBusy = false;
                    }
                });
        }
    }
}
