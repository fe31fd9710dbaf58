/*
 * Declares three content kinds, valued 0, 1 and 2 in declaration order.
 */
namespace Jalvelix.Enums
{
    public enum APNContentType
    {
        Static,
        IAPPromotion,
        NewAppPromotion
    }
}
