/*
 * Exposes shop operations in the same shape as the other agents. Each async method opens its own
 * EFRepositoryUnitOfWork, builds a ShopService over it, and awaits the delegated call inside the
 * using block. GetShopsAsync funnels through GetAll, which defaults a null specification to
 * ShopSpec and passes it with isDeleted to the inherited ApplySpecification. DeleteShopAsync marks
 * a shop by setting IsDeleted and updating it, while PurgeShopAsync and DeleteAllShopsAsync call
 * the service's own removal methods.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;
using Jalvelix.Utilities;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Jalvelix.Specification.Business;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class ShopAgent : AgentBase, IShopAgent
    {
        public ShopAgent()
        {
        }

        /// <summary>
        /// Default listing: a new ShopSpec sent through GetAll, with isDeleted false unless passed.
        /// </summary>
        public Task<IEnumerable<Shop>> GetShopsAsync(bool isDeleted = false)
        {
            return GetAll(new ShopSpec(), isDeleted);
        }

        public async Task<IEnumerable<Shop>> GetAll(ISpecification<Shop> specification, bool isDeleted)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                // A null specification is replaced by a new ShopSpec before ApplySpecification
                // runs.
                specification = specification ?? new ShopSpec();
                ApplySpecification(specification, isDeleted);
                return await new ShopService(unitOfWork).GetShopsAsync(specification);
            }
        }

        public async Task<Shop> GetShopByIdAsync(Guid id)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ShopService(unitOfWork).GetShopByIdAsync(id);
            }
        }

        public async Task<int> AddShopAsync(Shop shop)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                int result = await new ShopService(unitOfWork).AddShopAsync(shop);
                return result;
            }
        }

        public async Task<int> UpdateShopAsync(Shop shop)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                int result = await new ShopService(unitOfWork).UpdateShopAsync(shop);
                return result;
            }
        }

        public async Task<int> DeleteShopAsync(Shop shop)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                // Only shop.Id is read from the argument. The shop is reloaded through
                // GetShopByIdAsync, which opens a second, separate unit of work, so unsaved edits
                // on the passed object are discarded. A shop with that Id must exist for the next
                // line to run.
                shop = await GetShopByIdAsync(shop.Id);
                shop.IsDeleted = true;
                // The entity loaded by the other unit of work is saved through this one with
                // IsDeleted set. The row stays in place, in contrast to PurgeShopAsync.
                int result = await new ShopService(unitOfWork).UpdateShopAsync(shop);
                return result;
            }
        }

        public async Task<IEnumerable<RelatedRecord>> GetShopRelatedRecordsAsync(Guid id)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                string ItemType = "SHO";
                return await new ShopService(unitOfWork).GetShopRelatedRecordsAsync(id);
            }
        }

        public async Task<int> DeleteAllShopsAsync()
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ShopService(unitOfWork).DeleteAllShopsAsync();
            }
        }

        /// <summary>
        /// Removal by id through the service's purge call, not the IsDeleted flag used by
        /// DeleteShopAsync.
        /// </summary>
        public async Task<int> PurgeShopAsync(Guid id)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ShopService(unitOfWork).PurgeShopAsync(id);
            }
        }

        /// <summary>
        /// Passes the name straight to the service and returns its count.
        /// </summary>
        public async Task<int> GetShopsCountsByNameAsync(string name)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ShopService(unitOfWork).GetShopsCountsByNameAsync(name);
            }
        }

        /// <summary>
        /// Looks up supporting documents by the given shop id within this call's own unit of work.
        /// </summary>
        public async Task<IEnumerable<SupportingDocument>> GetAllSupportingDocumentsWithMatchingShopIdAsync(Guid id)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new ShopService(unitOfWork).GetAllSupportingDocumentsWithMatchingShopIdAsync(id);
            }
        }
    }
}
