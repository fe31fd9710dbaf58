using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;
using Jalvelix.Utilities;
using Jalvelix.IContracts;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class ShopAgent : AgentBase, IShopAgent
    {
        public ShopAgent()
        {
        }

        public Task<IEnumerable<Shop>> GetAll(bool isDeleted)
        {
            return GetAll(new ShopSpec(), isDeleted);
        }

        public async Task<IEnumerable<Shop>> GetAll(ISpecification<Shop> specification, bool isDeleted)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                specification = specification ?? new ShopSpec();
                ApplySpecification(specification, isDeleted);
                return await unitOfWork.Repository.GetAll(specification);
            }
        }

        public async Task<Shop> Get(Guid id)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await unitOfWork.Repository.Get(id);
            }
        }

        public async Task<int> Add(Shop shop)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                int result = await unitOfWork.Repository.Add(shop);
                return result;
            }
        }

        public async Task<int> Update(Shop shop)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                int result = await unitOfWork.Repository.Update(shop);
                return result;
            }
        }

        public async Task<int> Delete(Guid id, bool isDeleted)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                Shop shop = await Get(id);
                shop.IsDeleted = true;
                int result = await unitOfWork.Repository.Update(shop);
                return result;
            }
        }

        public async Task<IEnumerable<RelatedRecord>> GetRelatedVehicles(Guid id)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                string ItemType = "SHO";
                return await unitOfWork.Repository.GetRelatedRecords(id, ItemType);
            }
        }
    }
}
