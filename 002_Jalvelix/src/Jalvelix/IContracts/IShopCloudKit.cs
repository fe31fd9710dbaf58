/*
 * Sync contract for shops that extends ICloudKitSync with ShopItem and Shop. Saves take ShopItem
 * values, while stored records and the transmission queue return Shop entities. Its search also
 * needs a languageId.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IShopCloudKit : ICloudKitSync<ShopItem, Shop>
    {
        Task SaveShop(ShopItem shop);

        Task SaveShops(List<ShopItem> shops);

        Task<List<Shop>> GetShopRecords();

        Task PurgeRecord(Guid id);

        Task<List<Shop>> GetForTransmission();

        Task UpdateTransmittedStatus(List<Shop> shops);

        Task<List<Shop>> GetData(ShopSearchParameters searchParameters, int languageId);
    }
}
