/*
 * Sits between callers and the ShopRepository of a shared unit of work for shop records. Add,
 * update and delete stage the change and then call Commit; if anything throws, they try Rollback
 * and rethrow. Delete-all commits without that guard, and purge returns the repository's result
 * without committing. Both shop list methods end in the same specification query. Related records,
 * supporting documents and name counts come straight from the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Enums;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Specification.Business;

namespace Jalvelix.Services
{
    public class ShopService : IShopService
    {
        public IRepositoryUnitOfWork _UnitOfWork;
        IShopCloudKit _ShopCloudKit;
        public ShopService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }

        /// <summary>
        /// Stages the delete and then commits. On failure, Rollback runs and the original exception
        /// is rethrown; if Rollback itself throws, that exception escapes instead.
        /// </summary>
        public async Task<int> DeleteShopAsync(Shop shop)
        {
            try
            {
                await _UnitOfWork.ShopRepository.DeleteShopAsync(shop);

                return await _UnitOfWork.Commit();
            }
            catch
            {
                try
                {
                    await _UnitOfWork.Rollback();
                }
                catch (Exception ex)
                {
                    throw;
                }

                throw;
            }
        }

        public async Task<Shop> GetShopByIdAsync(Guid id)
        {
            return await _UnitOfWork.ShopRepository.GetShopByIdAsync(id);
        }

        /// <summary>
        /// Builds a specification from the deleted flag alone, then reuses the repository's generic
        /// specification query.
        /// </summary>
        public async Task<IEnumerable<Shop>> GetShopsAsync(bool isDeleted)
        {
            var specification = new ShopsByDeletedFilterSpecification
                    (
                        isDeleted
                    );

            return await _UnitOfWork.ShopRepository.GetWithSpecificationAsync(specification);

        }

        /// <summary>
        /// Both GetShopsAsync overloads end in GetWithSpecificationAsync, so any filter a caller
        /// builds runs through the same query path.
        /// </summary>
        public async Task<IEnumerable<Shop>> GetShopsAsync(ISpecification<Shop> specification)
        {
            return await _UnitOfWork.ShopRepository.GetWithSpecificationAsync(specification);
        }

        public async Task<int> AddShopAsync(Shop shop)
        {

            try
            {
                await _UnitOfWork.ShopRepository.AddShopAsync(shop);

                return await _UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                try
                {
                    await _UnitOfWork.Rollback();
                }
                catch
                {
                    throw;
                }

                throw;
            }

        }

        public async Task<int> UpdateShopAsync(Shop shop)
        {
            try
            {
                // The update call is awaited here, so its task finishes before Commit runs.
                await _UnitOfWork.ShopRepository.UpdateShop(shop);

                return await _UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                try
                {
                    await _UnitOfWork.Rollback();
                }
                catch (Exception rex)
                {
                    throw;
                }

                throw;
            }
        }



        /// <summary>
        /// Has no rollback guard: a failure in the bulk delete or in Commit propagates directly to
        /// the caller.
        /// </summary>
        public async Task<int> DeleteAllShopsAsync()
        {
            await _UnitOfWork.ShopRepository.DeleteAllShopsAsync();

            return await _UnitOfWork.Commit();
        }

        /// <summary>
        /// No Commit is called here; the repository's result is returned as it is.
        /// </summary>
        public async Task<int> PurgeShopAsync(Guid id)
        {
            return await _UnitOfWork.ShopRepository.PurgeShopAsync(id);
        }

        public async Task<IEnumerable<RelatedRecord>> GetShopRelatedRecordsAsync(Guid id)
        {
            return await _UnitOfWork.ShopRepository.GetShopRelatedRecordsAsync(id);
        }

        /// <summary>
        /// Passes the name through unchanged, so any matching rules live in the repository.
        /// </summary>
        public async Task<int> GetShopsCountsByNameAsync(string name)
        {
            return await _UnitOfWork.ShopRepository.GetShopsCountsByNameAsync(name);
        }

        public async Task<IEnumerable<SupportingDocument>> GetAllSupportingDocumentsWithMatchingShopIdAsync(Guid id)
        {
            return await _UnitOfWork.ShopRepository.GetAllSupportingDocumentsWithMatchingShopIdAsync(id);
        }
    }
}
