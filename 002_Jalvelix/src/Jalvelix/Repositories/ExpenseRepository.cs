using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.EF;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using System;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using Jalvelix.Models;
using System.Linq;
using System.Runtime.CompilerServices;
using Jalvelix.Utils;

namespace Jalvelix.Repositories
{
    public class ExpenseRepository : EntityRepositoryBase<Expense, DatabaseContext>, IExpenseRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateExpense(Expense expense)
        {
            TraceCallStack(nameof(UpdateExpense));
            DatabaseContext database = _databaseContext;
            database.Update(expense);
        }

        public async Task<int> DeleteExpenseByVehicleId(Guid id)
        {
            TraceCallStack(nameof(DeleteExpenseByVehicleId));
            var availableSavings = Task.Factory.StartNew(() =>
            {
                int result;
                DatabaseContext database = _databaseContext;
                var expensesGrouped = database.Expenses.OrderByDescending(i => i.JULIANTIMESTAMP).GroupBy(i => i.Id);
                var expenses = expensesGrouped.Select(i => i.FirstOrDefault()).Where(v => v.Id == id).ToList();
                Expense latest = null;
                if (expenses.Count == 0)
                {
                    return 0;
                }
                if (expenses.Count == 1)
                {
                    latest = expenses[0];
                }
                if (expenses.Count > 1)
                {
                    var last = expenses[expenses.Count - 1];
                    if (last != null)
                    {
                        latest = last;
                    }
                }
                latest.IsDeleted = true;
                latest.JULIANTIMESTAMP = DateHelper.Instance.GetJulianDate(DateTime.Now);
                result = -100;
                this.UpdateExpense(latest);
                return result;
            });
            return await availableSavings;
        }

        public async Task<Expense> GetBy(Guid id)
        {
            TraceCallStack(nameof(GetBy));
                var result = await GetSync(id).ConfigureAwait(false);
                return result;
        }

        public async Task<IEnumerable<Expense>> GetsAll()
        {
            TraceCallStack(nameof(GetsAll));
                var result = await GetAllSync().ConfigureAwait(false);
                return result;
        }

        public async Task<IEnumerable<Expense>> GetsBy(Guid vehicleId, bool isDeleted)
        {
            TraceCallStack(nameof(GetsBy));
                var result = await GetAllSyncByVehicleId(vehicleId, isDeleted).ConfigureAwait(false);
                return result;
        }

        public async Task<IEnumerable<Expense>> GetsBy(bool isDeleted)
        {
            TraceCallStack(nameof(GetsBy));
                var result = await GetAllSync(isDeleted).ConfigureAwait(false);
            return result;
        }

        public async Task<IEnumerable<Expense>> GetsBy(ISpecification<Expense> specification)
        {
            TraceCallStack(nameof(GetsBy));
                var result = await GetAllSync(specification);
                return result;
        }

        public async Task<IEnumerable<Expense>> GetsBy(Guid vehicleId, bool isDeleted, int expenseType, DateTime filterDate)
        {
            TraceCallStack(nameof(GetsBy));
                var result = await GetAllSyncBy(vehicleId, isDeleted, expenseType, filterDate);
                var resultsDeduped = result
                                            .GroupBy(pt => pt.Id)
                                            .Select(dup => dup.OrderBy(dl => dl.JULIANTIMESTAMP).Last())
                                            .OrderByDescending(p => p.PurchaseDate)
                                            .ToList();
                return resultsDeduped;
        }

        public async Task<IEnumerable<Expense>> GetsBy(Guid vehicleId, bool isDeleted, int expenseType, int year)
        {
            TraceCallStack(nameof(GetsBy));
                var result = await GetAllSyncBy(vehicleId, isDeleted, expenseType, year);
                return result;
        }

        public async Task<IEnumerable<Expense>> GetsBy(Guid vehicleId, int expenseType)
        {
            TraceCallStack(nameof(GetsBy));
                var result = await GetAllSyncBy(vehicleId, expenseType);
                var resultsDeduped = result
                                            .GroupBy(pt => pt.Id)
                                            .Select(dup => dup.OrderBy(dl => dl.JULIANTIMESTAMP).Last())
                                            .OrderByDescending(p => p.PurchaseDate)
                                            .ToList();
                return resultsDeduped;
        }

        public async Task<int> Insertode(Expense expense)
        {
            TraceCallStack(nameof(InsertEntity));
                var result = await InsertEntity(expense);
                return result;
        }
    }
}
