/*
 * Declares the expense operations of a sync contract built on ICloudKitSync<ExpenseItem, Expense>.
 * Writes take ExpenseItem values, one at a time or as a list. Reads, transmission queries and
 * searches return Expense lists, and a record can be purged by its id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IExpenseCloudKit : ICloudKitSync<ExpenseItem, Expense>
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task SaveExpense(ExpenseItem expense);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task SaveExpenses(List<ExpenseItem> expenses);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task<List<Expense>> GetExpenseRecords();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task PurgeRecord(System.Guid id);

        /// <summary>
        /// Returns the same List&lt;Expense&gt; type that UpdateTransmittedStatus accepts, so its
        /// result can be passed straight back.
        /// </summary>
        Task<List<Expense>> GetForTransmission();

        Task UpdateTransmittedStatus(List<Expense> expenses);

        Task<List<Expense>> GetData(ExpenseSearchParameters searchParameters);
    }
}
