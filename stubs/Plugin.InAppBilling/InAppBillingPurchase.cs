// Stand-in for Plugin.InAppBilling's InAppBillingPurchase (billing, not served here): a purchase that the store holds.
namespace Plugin.InAppBilling
{
    public class InAppBillingPurchase
    {
        public string Id { get; set; }

        public string ProductId { get; set; }
    }
}
