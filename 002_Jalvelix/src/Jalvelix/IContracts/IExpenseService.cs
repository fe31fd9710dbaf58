/*
 * Declares expense operations for callers: the same queries as IExpenseRepository, including the
 * year and specification queries, plus a report query over a date range. Unlike the repository,
 * both add and update are awaitable and return an int. There is no batch add-or-update.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;

namespace Jalvelix.IContracts
{
    public interface IExpenseService
    {
        /// <summary>
        /// Returns Task&lt;int&gt;, where the repository's AddExpenseAsync returns a plain Task.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> AddExpenseAsync(Expense expense);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> UpdateExpenseAsync(Expense expense);
        /// <summary>
        /// Calling GetExpensesAsync() with no arguments binds to this overload, the only one whose
        /// parameters are all optional; isDeleted is then false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpensesAsync(bool isDeleted = false);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpensesAsync(Guid vehicleId, bool isDeleted = false);
        /// <summary>
        /// vehicleId, expenseType and filterDate are required; only isDeleted may be left out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpensesAsync(Guid vehicleId, int expenseType, DateTime filterDate, bool isDeleted = false);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<Expense> GetExpenseByIdAsync(Guid id);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> DeleteExpenseAsync(Expense expense);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> DeleteAllExpensesAsync();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<int> PurgeExpenseAsync(Guid id);
        /// <summary>
        /// year and expenseType are both int, so swapping them still compiles; expenseType comes
        /// first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpensesByTypeAsync(int expenseType, int year, Guid vehicleId, bool isDeleted = false);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpenseYears(Guid vehicleId, int expenseType, bool isDeleted = false);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpensesAsync(ISpecification<Expense> specification);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpenseYearsAsync();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpenseYearsByVehicleAsync(Guid vehicleId);
        /// <summary>
        /// Selects by reportType and a start and end DateTime and, unlike most queries here, has no
        /// isDeleted flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpensesByReportTypeAsync(int reportType, DateTime startDateTime, DateTime endDateTime);
    }
}
