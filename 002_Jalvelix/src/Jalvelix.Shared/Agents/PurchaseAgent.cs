using System.Threading.Tasks;
using Jalvelix.DomainObjects;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class PurchaseAgent : AgentBase, IPurchaseAgent
    {
        public PurchaseAgent() { }

        public async Task<Purchase> Get(int purchaseType)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var result = await uow._purchases.GetOne<Purchase>(i => i.PurchaseType == purchaseType);
                return result;
            }
        }

        public async Task<int> UpdatePurchase(Purchase purchase)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                purchase.CreatorUserLocalId = user.Id;
                purchase.CreatorUserRemoteId = user.RemoteId;

                var result = await uow._purchases.Update(purchase);
                return result;
            }
        }
    }
}
