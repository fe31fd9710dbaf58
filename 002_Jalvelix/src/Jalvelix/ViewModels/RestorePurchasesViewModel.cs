/*
 * Copies the store's recorded purchases of the theme and premium packs into the app's own purchase
 * store.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.InAppBilling;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;

namespace Jalvelix.ViewModels
{
    public class RestorePurchasesViewModel : ViewModelBase
    {
        private string _Message = null;

        private IPurchaseAgent _PurchaseAgent = null;

        public string Message
        {
            get { return _Message; }
            set { _Message = value; OnPropertyChanged(nameof(Message)); }
        }

        public RestorePurchasesViewModel(IPurchaseAgent PurchaseAgent)
        {
            _PurchaseAgent = PurchaseAgent;
        }

        /// <summary>
        /// After a successful connect, it queries in-app purchases once per product name and saves
        /// each purchase whose product id matches, with PurchaseType parsed back from that name.
        /// The disconnect in finally runs whether connecting or saving succeeded or threw. It
        /// returns true whenever no exception escapes, even when ConnectAsync returns false and
        /// nothing is restored.
        /// </summary>
        public async Task<bool> RestorePreviousPurchases()
        {
            var billing = CrossInAppBilling.Current;

            try
            {
                if (await billing.ConnectAsync())
                {
                    List<String> products = new List<String> { IAPProductType.ThemePack.ToString(),
                        IAPProductType.PremiumPack.ToString()};

                    foreach (String item in products)
                    {
                        var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                        foreach (var purchase in purchases.Where(p => p.ProductId == item))
                        {
                            await _PurchaseAgent.AddPurchaseAsync(new Purchase { PurchaseId = purchase.Id, Name = purchase.ProductId, PurchaseType = (int)Enum.Parse<IAPProductType>(item) });
                        };
                    }
                }
            }
            finally
            {
                await billing.DisconnectAsync();
            }
            return true;
        }
    }
}
