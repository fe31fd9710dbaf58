/*
 * Passes purchase lookups and additions to a PurchaseService over a new EFRepositoryUnitOfWork per
 * call. Each call awaits inside a using block, so the unit of work outlives the service's work and
 * is disposed right after. Results come back unchanged, and no state is kept between calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class PurchaseAgent : AgentBase, IPurchaseAgent
    {
        public PurchaseAgent() { }

        /// <summary>
        /// The purchase type is an int handed to the service as is.
        /// </summary>
        public async Task<Purchase> GetPurchaseAsync(int purchaseType)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new PurchaseService(uow).GetPurchaseAsync(purchaseType);
                return result;
            }
        }

        public async Task<int> AddPurchaseAsync(Purchase purchase)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new PurchaseService(uow).AddPurchaseAsync(purchase);
                return result;
            }
        }

        public async Task<IEnumerable<Purchase>> GetPurchasesAsync()
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new PurchaseService(uow).GetPurchasesAsync();
            }
        }
    }
}
