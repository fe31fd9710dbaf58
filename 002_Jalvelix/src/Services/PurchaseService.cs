/*
 * Wraps the purchase repository of a unit of work. Purchases are fetched one at a time by purchase
 * type or as a full list, and an added purchase is saved by the Commit that follows it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;


namespace Jalvelix.Services
{

    public class PurchaseService : IPurchaseService
    {
        public IRepositoryUnitOfWork _UnitOfWork;

        public PurchaseService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }

        public async Task<Purchase> GetPurchaseAsync(int purchaseType)
        {
            return await _UnitOfWork.PurchaseRepository.GetPurchaseAsync(purchaseType);
        }

        public async Task<IEnumerable<Purchase>> GetPurchasesAsync()
        {
            return await _UnitOfWork.PurchaseRepository.GetPurchasesAsync();
        }

        public async Task<int> AddPurchaseAsync(Purchase purchase)
        {
            // The method returns the result of Commit, not the result of the add.
            await _UnitOfWork.PurchaseRepository.AddPurchaseAsync(purchase);
            return await _UnitOfWork.Commit();
        }
    }
}
