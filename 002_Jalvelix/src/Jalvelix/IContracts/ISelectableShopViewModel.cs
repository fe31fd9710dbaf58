/*
 * Contract for a view model that carries a settable ShopItem.
 */
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface ISelectableShopViewModel
    {
        ShopItem Shop { get; set; }
    }
}
