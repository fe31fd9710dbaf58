/*
 * Service contract for Shop records, matching IShopAgent member for member, covering create,
 * update, lookup, deletion, purging, related records, name counts and supporting documents by shop
 * id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IShopService
    {
        Task<int> AddShopAsync(Shop shop);

        Task<int> UpdateShopAsync(Shop shop);

        Task<IEnumerable<Shop>> GetShopsAsync(bool isDeleted = false);

        Task<Shop> GetShopByIdAsync(Guid id);

        Task<int> DeleteShopAsync(Shop shop);

        Task<int> DeleteAllShopsAsync();

        Task<int> PurgeShopAsync(Guid id);

        Task<IEnumerable<RelatedRecord>> GetShopRelatedRecordsAsync(Guid id);

        Task<int> GetShopsCountsByNameAsync(string name);

        Task<IEnumerable<SupportingDocument>> GetAllSupportingDocumentsWithMatchingShopIdAsync(Guid id);
    }
}
