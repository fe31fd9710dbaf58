/*
 * A single purchase item kind, ThemePack, which is also the zero default.
 */
namespace Jalvelix.Enums
{
    public enum PurchaseItemType
    {
        ThemePack = 0
    }
}
