/*
 * Service contract for Purchase records with the same add, fetch-by-purchase-type and list members
 * as IPurchaseAgent, where add returns an int.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
namespace Jalvelix.IContracts
{
    public interface IPurchaseService
    {
        Task<int> AddPurchaseAsync(Purchase purchase);

        Task<Purchase> GetPurchaseAsync(int purchaseType);

        Task<IEnumerable<Purchase>> GetPurchasesAsync();
    }
}
