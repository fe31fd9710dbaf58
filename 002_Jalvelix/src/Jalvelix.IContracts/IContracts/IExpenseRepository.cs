/*
 * Declares data access for Expense records: lookups by id, by vehicle, by type with a date or
 * year, or by an ISpecification, plus add, update, delete, delete-all, purge and batch
 * add-or-update. Most list queries take an optional isDeleted flag, which is false when the caller
 * leaves it out. The writes differ in shape: adding is awaitable with no result, updating is
 * synchronous, and delete, delete-all and purge return an int.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IExpenseRepository
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<Expense> GetExpenseByIdAsync(Guid id);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<IEnumerable<Expense>> GetExpensesAsync(bool isDeleted = false);
        /// <summary>
        /// The GetExpensesAsync overloads differ only by their parameters. A call with just a bool,
        /// or with no arguments, binds to the first one, and a call that starts with a Guid binds
        /// to this one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<IEnumerable<Expense>> GetExpensesAsync(Guid vehicleId, bool isDeleted = false);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<IEnumerable<Expense>> GetExpensesAsync(Guid vehicleId, int expenseType, DateTime filterDate, bool isDeleted = false);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<IEnumerable<Expense>> GetExpensesByTypeAsync(int expenseType, int year, Guid vehicleId, bool isDeleted = false);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task AddExpenseAsync(Expense expense);
        /// <summary>
        /// Returns void rather than a Task, unlike the other writes here, so the caller gets no
        /// completion or count back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateExpense(Expense expense);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<int> DeleteExpenseAsync(Expense expense);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<int> DeleteAllExpensesAsync();
        /// <summary>
        /// Takes Expense entities and hands back ExpenseItem values, which is the type that
        /// IExpenseCloudKit's save methods accept.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<List<ExpenseItem>> AddOrUpdateExpenseAsync(List<Expense> expenses);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<int> PurgeExpenseAsync(Guid id);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<IEnumerable<Expense>> GetExpenseYears(Guid vehicleId, int expenseType, bool isDeleted = false);
        /// <summary>
        /// Takes an ISpecification&lt;Expense&gt; built by the caller in place of fixed filter
        /// parameters, and has no isDeleted flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<IEnumerable<Expense>> GetExpensesAsync(ISpecification<Expense> specification);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpenseYearsAsync();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpenseYearsByVehicleAsync(Guid vehicleId);
    }
}
