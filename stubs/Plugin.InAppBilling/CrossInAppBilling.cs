// Stand-in for Plugin.InAppBilling's CrossInAppBilling (billing, not served here): billing is supported and its
// store answers unpaid. It holds no purchases but those that a test's own call recorded; nothing is bought.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public class CrossInAppBilling
    {
        // The purchases that the store holds for the person: none, unless a test recorded one.
        internal readonly List<InAppBillingPurchase> Purchases = new List<InAppBillingPurchase>();

        CrossInAppBilling()
        {
        }

        public static bool IsSupported => true;

        public static CrossInAppBilling Current { get; } = new CrossInAppBilling();

        public Task<bool> ConnectAsync()
        {
            return Task.FromResult(true);
        }

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            return Task.FromResult<IEnumerable<InAppBillingPurchase>>(Purchases.ToList());
        }

        public Task DisconnectAsync()
        {
            return Task.CompletedTask;
        }
    }
}
