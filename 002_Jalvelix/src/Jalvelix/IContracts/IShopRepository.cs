/*
 * Repository contract for Shop records beneath the service and agent. Add returns a plain Task, so
 * any int result comes from elsewhere, such as the unit of work's Commit. The repository alone
 * declares the batch AddOrUpdateShopAsync and GetWithSpecificationAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IShopRepository
    {
        Task<Shop> GetShopByIdAsync(Guid id);

        Task<IEnumerable<Shop>> GetShopsAsync(bool isDeleted = false);

        Task AddShopAsync(Shop shop);

        Task UpdateShop(Shop shop);

        Task<int> DeleteShopAsync(Shop shop);

        Task<int> DeleteAllShopsAsync();

        /// <summary>
        /// Takes Shop entities and returns ShopItem objects, the type IShopCloudKit saves.
        /// </summary>
        Task<List<ShopItem>> AddOrUpdateShopAsync(List<Shop> shops);

        Task<int> PurgeShopAsync(Guid id);

        Task<IEnumerable<RelatedRecord>> GetShopRelatedRecordsAsync(Guid id);

        /// <summary>
        /// Filters shops through an ISpecification predicate; neither the service nor the agent
        /// declares this method.
        /// </summary>
        Task<IEnumerable<Shop>> GetWithSpecificationAsync(ISpecification<Shop> specification);

        Task<int> GetShopsCountsByNameAsync(string name);

        Task<IEnumerable<SupportingDocument>> GetAllSupportingDocumentsWithMatchingShopIdAsync(Guid id);
    }
}
