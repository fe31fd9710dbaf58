/*
 * Reads and writes vehicle expense rows through an Entity Framework Core context that the base
 * repository holds as _Context. Queries filter the Expenses set, order it by CreatedDate newest
 * first and load it into a list. Some paths also keep only the row with the highest
 * JULIANTIMESTAMP for each Id, or one row for each year. The write helpers only track changes.
 * Rows reach the database only when SaveChangesAsync runs, as it does in DeleteAllExpensesAsync
 * and AddOrUpdateExpenseAsync, so their effects depend on the order of calls.
 */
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
    /// <summary>
    /// The public IExpenseRepository methods in the region below forward to the GetsBy overloads,
    /// and those call the private queries at the end.
    /// </summary>
    public class ExpenseRepository : EntityRepositoryBase<Expense, DatabaseContext>, IExpenseRepository
    {
        /// <summary>
        /// NoInlining stops the JIT from folding this constructor into its callers, so it stays a
        /// separate frame in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExpenseRepository(DatabaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Shorter name for the base class's context; both refer to the same instance.
        /// </summary>
        DatabaseContext _databaseContext => _Context;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateExpense(Expense expense)
        {
            // UpdateExpense is traced under its own name. The other methods pass their own names
            // too, except InsertExpense, which passes InsertEntity.
            TraceCallStack(nameof(UpdateExpense));
            DatabaseContext database = _databaseContext;
            // DbContext.Update attaches the entity and marks it Modified, but nothing is written
            // until a later SaveChangesAsync on this same context.
            database.Update(expense);
        }

        public async Task<int> DeleteExpenseByVehicleId(Guid id)
        {
            TraceCallStack(nameof(DeleteExpenseByVehicleId));
            // The query runs on a task-pool thread through StartNew, and the method awaits that
            // task's int result.
            var availableSavings = Task.Factory.StartNew(() =>
            {
                int result;
                DatabaseContext database = _databaseContext;
                // Grouping the rows by Id after sorting them by JULIANTIMESTAMP descending puts
                // the newest stored version of each expense first in its group.
                var expensesGrouped = database.Expenses.OrderByDescending(i => i.JULIANTIMESTAMP).GroupBy(i => i.Id);
                // Taking the first row of each group keeps one version per Id. The vehicle filter
                // then applies to that newest version only.
                var expenses = expensesGrouped.Select(i => i.FirstOrDefault()).Where(v => v.VehicleId == id).ToList();
                Expense latest = null;
                // If the vehicle has no matching expenses, the method returns 0 and changes
                // nothing.
                if (expenses.Count == 0)
                {
                    return 0;
                }
                if (expenses.Count == 1)
                {
                    latest = expenses[0];
                }
                // With several matches, the last element of the list is the one that gets flagged;
                // the others stay as they are.
                if (expenses.Count > 1)
                {
                    var last = expenses[expenses.Count - 1];
                    if (last != null)
                    {
                        latest = last;
                    }
                }
                latest.IsDeleted = true;
                // The row is stamped with the current local time as a Julian date, so it sorts as
                // the newest version of its Id.
                latest.JULIANTIMESTAMP = DateHelper.Instance.GetJulianDate(DateTime.Now);
                // A successful flag returns -100, which lets callers tell it apart from the 0 for
                // no match.
                result = -100;
                this.UpdateExpense(latest);
                return result;
            });
            return await availableSavings;
        }

        public async Task<Expense> GetBy(Guid id)
        {
            TraceCallStack(nameof(GetBy));
                // GetSync returns a task that is already complete, so this await finishes
                // synchronously.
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
                // A worked example: two rows share Id A, with JULIANTIMESTAMP 10 and 12. Only the
                // row with 12 survives, and the survivors are then re-sorted by CreatedDate,
                // newest first.
                var resultsDeduped = result
                                            .GroupBy(pt => pt.Id)
                                            .Select(dup => dup.OrderBy(dl => dl.JULIANTIMESTAMP).Last())
                                            .OrderByDescending(p => p.CreatedDate)
                                            .ToList();
                return resultsDeduped;
        }

        public async Task<IEnumerable<Expense>> GetsBy(Guid vehicleId, bool isDeleted, int expenseType, int year)
        {
            TraceCallStack(nameof(GetsBy));
                // Year 0 drops the year filter, and Guid.Empty drops the vehicle filter; see the
                // private overload below.
                var result = await GetAllSyncBy(vehicleId, isDeleted, expenseType, year);
                return result;
        }

        public async Task<IEnumerable<Expense>> GetsBy(Guid vehicleId, int expenseType)
        {
            TraceCallStack(nameof(GetsBy));
                // This overload always asks for rows that are not deleted, across all years.
                var result = await GetAllSyncBy(vehicleId, expenseType);
                var resultsDeduped = result
                                            .GroupBy(pt => pt.Id)
                                            .Select(dup => dup.OrderBy(dl => dl.JULIANTIMESTAMP).Last())
                                            .OrderByDescending(p => p.CreatedDate)
                                            .ToList();
                return resultsDeduped;
        }

        public async Task<int> InsertExpense(Expense expense)
        {
            TraceCallStack(nameof(InsertEntity));
                // InsertEntity always reports 1 and only adds the entity to the change tracker.
                var result = await InsertEntity(expense);
                return result;
        }

        #region IExpenseRepository

        public async Task<Expense> GetExpenseByIdAsync(Guid id)
        {
            return await GetBy(id);
        }

        public async Task<IEnumerable<Expense>> GetExpensesAsync(bool isDeleted = false)
        {
            return await GetsBy(isDeleted);
        }

        public async Task<IEnumerable<Expense>> GetExpensesAsync(Guid vehicleId, bool isDeleted = false)
        {
            return await GetsBy(vehicleId, isDeleted);
        }

        public async Task<IEnumerable<Expense>> GetExpensesAsync(Guid vehicleId, int expenseType, DateTime filterDate, bool isDeleted = false)
        {
            return await GetsBy(vehicleId, isDeleted, expenseType, filterDate);
        }

        public async Task<IEnumerable<Expense>> GetExpensesByTypeAsync(int expenseType, int year, Guid vehicleId, bool isDeleted = false)
        {
            return await GetsBy(vehicleId, isDeleted, expenseType, year);
        }

        public async Task<IEnumerable<Expense>> GetExpensesAsync(ISpecification<Expense> specification)
        {
            return await GetsBy(specification);
        }

        public async Task AddExpenseAsync(Expense expense)
        {
            await InsertExpense(expense);
        }

        /// <summary>
        /// Marks the expense deleted: the lists leave it out.
        /// </summary>
        public async Task<int> DeleteExpenseAsync(Expense expense)
        {
            // DeleteSoft comes from the base repository and receives only the Id.
            return await DeleteSoft(expense.Id);
        }

        public async Task<int> DeleteAllExpensesAsync()
        {
            // Only rows that are not yet deleted are loaded and flagged, so rows that are already
            // deleted do not count again.
            foreach (var expense in await _Context.Expenses.Where(e => !e.IsDeleted).ToListAsync())
                expense.IsDeleted = true;

            // SaveChangesAsync returns the number of rows written, which is 0 when nothing was
            // left to flag.
            return await _Context.SaveChangesAsync();
        }

        public async Task<int> PurgeExpenseAsync(Guid id)
        {
            var expense = await GetExpenseByIdAsync(id);
            // An unknown id returns 0 without touching the context.
            if (expense == null)
                return 0;

            // DeleteAsync comes from the base repository, and its int result is passed through
            // unchanged.
            return await DeleteAsync(expense);
        }

        /// <summary>
        /// Adds the expenses that are new and updates the others, by Id (as iCloud hands them over).
        /// </summary>
        public async Task<List<ExpenseItem>> AddOrUpdateExpenseAsync(List<Expense> expenses)
        {
            foreach (var expense in expenses)
            {
                // Each expense costs one database round trip to check whether its Id already
                // exists.
                if (await _Context.Expenses.AnyAsync(e => e.Id == expense.Id))
                    UpdateExpense(expense);
                else
                    await AddExpenseAsync(expense);
            }

            // One save at the end writes all the inserts and updates together. If the save throws,
            // none of them is written.
            await _Context.SaveChangesAsync();

            // The result wraps every input expense in input order, whether it was inserted or
            // updated. An empty input gives an empty list.
            return expenses.Select(e => new ExpenseItem(e)).ToList();
        }

        /// <summary>
        /// One expense of each year that the vehicle has expenses of that type in, the latest year first.
        /// </summary>
        public async Task<IEnumerable<Expense>> GetExpenseYears(Guid vehicleId, int expenseType, bool isDeleted = false)
        {
            // Year 0 asks GetAllSyncBy for every year.
            return FirstOfEachYear(await GetAllSyncBy(vehicleId, isDeleted, expenseType, 0));
        }

        public async Task<IEnumerable<Expense>> GetExpenseYearsAsync()
        {
            return FirstOfEachYear(await GetAllSync(false));
        }

        public async Task<IEnumerable<Expense>> GetExpenseYearsByVehicleAsync(Guid vehicleId)
        {
            return FirstOfEachYear(await GetAllSyncByVehicleId(vehicleId, false));
        }

        static IEnumerable<Expense> FirstOfEachYear(IEnumerable<Expense> expenses)
        {
            // The inputs come from Latest, sorted by CreatedDate descending, so First in each year
            // group is the most recently created expense of that year. For example, from rows
            // created in March and November of one year, the November row is kept.
            return expenses.GroupBy(e => e.CreatedDate.Year).OrderByDescending(g => g.Key).Select(g => g.First()).ToList();
        }

        #endregion

        #region Queries

        void TraceCallStack(string caller)
        {
            // Debug.WriteLine is compiled only into DEBUG builds, so release builds produce no
            // trace.
            System.Diagnostics.Debug.WriteLine($"{nameof(ExpenseRepository)}.{caller}");
        }

        Task<Expense> GetSync(Guid id)
        {
            // FirstOrDefault gives null when no row has the id. That null is what
            // PurgeExpenseAsync checks.
            return Task.FromResult(_Context.Expenses.FirstOrDefault(e => e.Id == id));
        }

        Task<IEnumerable<Expense>> GetAllSync()
        {
            return Latest(_Context.Expenses);
        }

        Task<IEnumerable<Expense>> GetAllSync(bool isDeleted)
        {
            return Latest(_Context.Expenses.Where(e => e.IsDeleted == isDeleted));
        }

        Task<IEnumerable<Expense>> GetAllSync(ISpecification<Expense> specification)
        {
            // The specification's Predicate result is used as the Where filter, and every other
            // condition comes from the specification.
            return Latest(_Context.Expenses.Where(specification.Predicate()));
        }

        Task<IEnumerable<Expense>> GetAllSyncByVehicleId(Guid vehicleId, bool isDeleted)
        {
            return Latest(_Context.Expenses.Where(e => e.VehicleId == vehicleId && e.IsDeleted == isDeleted));
        }

        /// <summary>
        /// The vehicle's expenses of a type from the filter date on.
        /// </summary>
        Task<IEnumerable<Expense>> GetAllSyncBy(Guid vehicleId, bool isDeleted, int expenseType, DateTime filterDate)
        {
            return Latest(_Context.Expenses.Where(e => e.VehicleId == vehicleId && e.IsDeleted == isDeleted && e.ExpenseType == expenseType && e.CreatedDate >= filterDate));
        }

        /// <summary>
        /// The expenses of a type in a year; year 0 is every year, an empty vehicle id every vehicle.
        /// </summary>
        Task<IEnumerable<Expense>> GetAllSyncBy(Guid vehicleId, bool isDeleted, int expenseType, int year)
        {
            // The Guid.Empty and year == 0 tests sit inside the predicate, so a single query
            // covers both the filtered and the unfiltered cases.
            return Latest(_Context.Expenses.Where(e => (vehicleId == Guid.Empty || e.VehicleId == vehicleId) && e.IsDeleted == isDeleted
                && e.ExpenseType == expenseType && (year == 0 || e.CreatedDate.Year == year)));
        }

        Task<IEnumerable<Expense>> GetAllSyncBy(Guid vehicleId, int expenseType)
        {
            return GetAllSyncBy(vehicleId, false, expenseType, 0);
        }

        Task<IEnumerable<Expense>> Latest(IQueryable<Expense> expenses)
        {
            // ToList runs the query at once, and the list is wrapped in a finished task. The
            // "Sync" methods therefore block the caller while the database answers.
            return Task.FromResult<IEnumerable<Expense>>(expenses.OrderByDescending(e => e.CreatedDate).ToList());
        }

        async Task<int> InsertEntity(Expense expense)
        {
            // A caller-supplied Id is kept, and only an empty one gets a new Guid.
            if (expense.Id == Guid.Empty)
                expense.Id = Guid.NewGuid();

            // The "o" format writes the UTC time as a round-trip ISO 8601 string.
            expense.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            await _Context.Expenses.AddAsync(expense);
            return 1;
        }

        #endregion
    }
}
