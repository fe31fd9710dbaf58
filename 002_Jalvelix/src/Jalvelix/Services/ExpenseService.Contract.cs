/*
 * Maps the IExpenseService member names onto the service's other methods, or straight onto the
 * expense repository of _UnitOfWork. None of the public members adds logic of its own; each
 * forwards its arguments, sometimes in a different order. UpdateExpensesCloudAsync is the one step
 * with a condition. It reads the expenses through GetExpensesAsync, wraps each in an ExpenseItem
 * and hands the whole list to _ExpenseCloudKit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;

namespace Jalvelix.Services
{
    /// <summary>
    /// The IExpenseService members that the first part of the service doesn't hold under these names.
    /// </summary>
    public partial class ExpenseService
    {
        public Task<int> AddExpenseAsync(Expense expense)
        {
            return InsertExpenseAsync(expense);
        }

        public Task<int> DeleteExpenseAsync(Expense expense)
        {
            // Calls the Guid overload of DeleteExpenseAsync. A null expense throws a
            // NullReferenceException here, before anything is deleted.
            return DeleteExpenseAsync(expense.Id);
        }

        public Task<IEnumerable<Expense>> GetExpensesAsync(bool isDeleted = false)
        {
            // The deleted flag goes to the repository unchanged; with no argument it is false.
            return _UnitOfWork.ExpenseRepository.GetExpensesAsync(isDeleted);
        }

        public Task<IEnumerable<Expense>> GetExpensesAsync(Guid vehicleId, bool isDeleted = false)
        {
            return GetExpenseByVehicleAsync(vehicleId, isDeleted);
        }

        public Task<IEnumerable<Expense>> GetExpensesAsync(Guid vehicleId, int expenseType, DateTime filterDate, bool isDeleted = false)
        {
            // The callee takes isDeleted before filterDate and expenseType. Keep this order when
            // changing either signature, because the compiler cannot catch a swap of filterDate
            // with the others, but an int and a bool mix-up can pass unnoticed through defaults.
            return GetExpenseByVehicleAndDateAsync(vehicleId, isDeleted, filterDate, expenseType);
        }

        public Task<IEnumerable<Expense>> GetExpensesByTypeAsync(int expenseType, int year, Guid vehicleId, bool isDeleted = false)
        {
            // The order changes again here: the type comes before the year, the reverse of this
            // method's own parameters.
            return GetExpenseByVehicleAndYearAsync(vehicleId, isDeleted, expenseType, year);
        }

        public Task<IEnumerable<Expense>> GetExpensesAsync(ISpecification<Expense> specification)
        {
            return GetExpenseAsync(specification);
        }

        public Task<Expense> GetExpenseByIdAsync(Guid id)
        {
            return _UnitOfWork.ExpenseRepository.GetExpenseByIdAsync(id);
        }

        public Task<int> DeleteAllExpensesAsync()
        {
            return _UnitOfWork.ExpenseRepository.DeleteAllExpensesAsync();
        }

        public Task<int> PurgeExpenseAsync(Guid id)
        {
            return _UnitOfWork.ExpenseRepository.PurgeExpenseAsync(id);
        }

        public Task<IEnumerable<Expense>> GetExpenseYears(Guid vehicleId, int expenseType, bool isDeleted = false)
        {
            return _UnitOfWork.ExpenseRepository.GetExpenseYears(vehicleId, expenseType, isDeleted);
        }

        public Task<IEnumerable<Expense>> GetExpenseYearsAsync()
        {
            return _UnitOfWork.ExpenseRepository.GetExpenseYearsAsync();
        }

        public Task<IEnumerable<Expense>> GetExpenseYearsByVehicleAsync(Guid vehicleId)
        {
            return _UnitOfWork.ExpenseRepository.GetExpenseYearsByVehicleAsync(vehicleId);
        }

        /// <summary>
        /// Hands the expenses to iCloud where the service has its CloudKit class (the iCloud sync sets it).
        /// </summary>
        async Task UpdateExpensesCloudAsync()
        {
            // Without the CloudKit class, the method returns before reading any expense, so it is
            // cheap to call when sync is off.
            if (_ExpenseCloudKit == null)
                return;

            // The whole list is sent on each call, not only what changed. The default flag means
            // expenses with isDeleted false.
            await _ExpenseCloudKit.SaveExpenses((await GetExpensesAsync()).Select(e => new ExpenseItem(e)).ToList());
        }
    }
}
