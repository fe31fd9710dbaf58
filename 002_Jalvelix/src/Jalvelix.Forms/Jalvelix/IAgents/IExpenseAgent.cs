/*
 * Declares how view models reach a vehicle's expenses: inserting, updating and deleting by id,
 * each answering with an int, and fetching them by vehicle, by type, or by report filter over a
 * date span.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF.Models;

namespace Jalvelix.IContracts
{
    /// <summary>
    /// The expenses and the fuel log, as the view models reach them.
    /// </summary>
    public interface IExpenseAgent
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> InsertAsync(Expense expense);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateAsync(Expense expense);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteAsync(Guid id);
        /// <summary>
        /// Both GetAllAsync overloads default isDeleted to false; the second also narrows by an
        /// integer expense type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetAllAsync(Guid vehicleId, bool isDeleted = false);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetAllAsync(Guid vehicleId, int expenseType, bool isDeleted = false);
        /// <summary>
        /// preferenceValue is nullable, so a caller may leave it out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Expense>> GetExpensesByReportTypeAndFilterIndex(int reportType, int filterIndex, int? preferenceValue, DateTime startDateTime, DateTime endDateTime);
    }
}
