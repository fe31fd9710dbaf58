/*
 * Two product kinds, ThemePack at zero and PremiumPack at one.
 */
namespace Jalvelix.Enums
{
    public enum IAPProductType
    {
        ThemePack = 0,
        PremiumPack = 1
    }
}
