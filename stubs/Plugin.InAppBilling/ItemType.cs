// Stand-in for Plugin.InAppBilling's ItemType (billing, not served here): the kind of purchases asked for.
namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase
    }
}
