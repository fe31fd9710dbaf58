/*
 * Stores purchases through Entity Framework Core and reads them back in order of DateOccurred.
 * Reads go through the private GetList, which filters, sorts and can limit a query on the
 * Purchases set. The two public lists keep only rows whose IsSyncd is not true. SaveNewPurchase
 * inserts or updates a row, matching on either Id or PurchaseId, and the IPurchaseRepository
 * members just call these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using Jalvelix.EF.Models;
using Jalvelix.EF;
using System.Resources;
using Jalvelix.IContracts;

namespace Jalvelix.Repositories
{
    public class PurchaseRepository : EntityRepositoryBase<Purchase, DatabaseContext>, IPurchaseRepository
    {        
        public PurchaseRepository(DatabaseContext context) : base(context)
        {
        }

        DatabaseContext EntityDB => _Context;

        public async Task<IEnumerable<Purchase>> GetPurchases()
        {
            // Sorted ascending by DateOccurred with no limit, so the oldest unsynced purchase
            // comes first.
            var list = await GetList(item => item.IsSyncd != true, item => item.DateOccurred, null);
            return list;
        }

        public async Task<Purchase> SaveNewPurchase(Purchase purchase)
        {
            // A stored row that matches either key counts as the same purchase, so an incoming
            // purchase with a new Id but a known PurchaseId updates that row.
            var returnedPurchase = await GetSingle(x => x.Id == purchase.Id || x.PurchaseId == purchase.PurchaseId);
            if (returnedPurchase == null)
            {
                // Any Id the caller set is replaced here, and the entity returned below carries
                // the new one.
                purchase.Id = Guid.NewGuid();
                purchase.DateAdded = DateTime.Now;
                var query = await EntityDB.Purchases.AddAsync(purchase);
                await EntityDB.SaveChangesAsync();
                return query.Entity;
            }
            else
            {
                // Only these six fields are copied, and the stored row keeps its own Id and
                // PurchaseId.
                returnedPurchase.Amount = purchase.Amount;
                returnedPurchase.DateAdded = DateTime.Now;
                returnedPurchase.PurchaseType = purchase.PurchaseType;
                returnedPurchase.DateOccurred = purchase.DateOccurred;
                returnedPurchase.IsSyncd = purchase.IsSyncd;
                returnedPurchase.Quantity = purchase.Quantity;
                var query = EntityDB.Purchases.Update(returnedPurchase);
                await EntityDB.SaveChangesAsync();
                return query.Entity;
            }
        }

        public async Task<Purchase> GetSinglePurchase(Guid purchaseId)
        {
            var list = await GetSingle(item => item.Id == purchaseId);
            return list;
        }

        public async Task<IEnumerable<Purchase>> GetPurchasesByType(int purchaseType)
        {
            var list = await GetList(item => item.PurchaseType == purchaseType && item.IsSyncd != true, item => item.DateOccurred, null);
            return list;
        }

        #region IPurchaseRepository

        public async Task AddPurchaseAsync(Purchase purchase)
        {
            await SaveNewPurchase(purchase);
        }

        public async Task<Purchase> GetPurchaseAsync(int purchaseType)
        {
            // Returns the earliest unsynced purchase of that type by DateOccurred, or null when
            // there is none.
            return (await GetPurchasesByType(purchaseType)).FirstOrDefault();
        }

        public async Task<IEnumerable<Purchase>> GetPurchasesAsync()
        {
            return await GetPurchases();
        }

        #endregion

        /// <summary>
        /// The purchases that match the predicate (all, where it is null), in the order of the key; at most take of them, where it is given.
        /// </summary>
        async Task<IEnumerable<Purchase>> GetList<TKey>(Expression<Func<Purchase, bool>> predicate, Expression<Func<Purchase, TKey>> orderBy, int? take)
        {
            IQueryable<Purchase> query = EntityDB.Purchases;
            if (predicate != null)
                query = query.Where(predicate);
            // Sorting comes before Take, so a limit keeps the first rows by key, and a take of 0
            // gives an empty list.
            query = query.OrderBy(orderBy);
            if (take != null)
                query = query.Take(take.Value);
            return await query.ToListAsync();
        }
    }
}
