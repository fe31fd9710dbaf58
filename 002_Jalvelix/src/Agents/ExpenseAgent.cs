/*
 * Reads and writes expense records, giving each call its own EFRepositoryUnitOfWork that is passed
 * to a new ExpenseService and disposed when the method returns. Writes run the service step and
 * then SaveAsync on that same unit of work, returning the sum of both counts. Reads return the
 * service result without saving. No state is kept between calls, so calls can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class ExpenseAgent : AgentBase, IExpenseAgent
    {
        public ExpenseAgent()
        {
        }

        /// <summary>
        /// The result adds the save count to the service count: if the service reports 1 and
        /// SaveAsync reports 1, the caller gets 2.
        /// </summary>
        public async Task<int> InsertAsync(Expense expense)
        {
            int rows;
            using EFRepositoryUnitOfWork uow = new();
            rows = await new ExpenseService(uow).AddExpenseAsync(expense);
            rows += await uow.SaveAsync();

            return rows;
        }

        /// <summary>
        /// Follows the same pattern as InsertAsync: the service step first, then the save on the
        /// same unit of work.
        /// </summary>
        public async Task<int> UpdateAsync(Expense expense)
        {
            int rows;
            using EFRepositoryUnitOfWork uow = new();
            rows = await new ExpenseService(uow).UpdateExpenseAsync(expense);
            rows += await uow.SaveAsync();

            return rows;
        }

        /// <summary>
        /// Deletes by key. The overload below takes the entity instead, and both return the service
        /// count plus the save count.
        /// </summary>
        public async Task<int> DeleteAsync(Guid id)
        {
            int rows;
            using EFRepositoryUnitOfWork uow = new();
            rows = await new ExpenseService(uow).DeleteExpenseAsync(id);
            rows += await uow.SaveAsync();

            return rows;
        }

        public async Task<int> DeleteAsync(Expense expense)
        {
            int rows;
            using EFRepositoryUnitOfWork uow = new();
            rows = await new ExpenseService(uow).DeleteExpenseAsync(expense);
            rows += await uow.SaveAsync();

            return rows;
        }

        /// <summary>
        /// This is a read only, so no SaveAsync follows the service call.
        /// </summary>
        public async Task<Expense> GetAsync(Guid id)
        {
            Expense expense;
            using EFRepositoryUnitOfWork uow = new();
            expense = await new ExpenseService(uow).GetExpenseByIdAsync(id);

            return expense;
        }

        /// <summary>
        /// The isDeleted flag is passed straight to the service, and the service decides how it
        /// filters.
        /// </summary>
        public async Task<IEnumerable<Expense>> GetAllAsync(bool isDeleted)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork uow = new();
            expenses = await new ExpenseService(uow).GetExpensesAsync(isDeleted);

            return expenses;
        }

        public async Task<IEnumerable<Expense>> GetAllAsync(ISpecification<Expense> specification)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork uow = new();
            expenses = await new ExpenseService(uow).GetExpensesAsync(specification);

            return expenses;
        }

        public async Task<IEnumerable<Expense>> GetAllAsync(Guid vehicleId, bool isDeleted = false)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork uow = new();
            expenses = await new ExpenseService(uow).GetExpensesAsync(vehicleId, isDeleted);

            return expenses;
        }

        /// <summary>
        /// Passes 0 as the year, which is also the default of the general overload below. When year
        /// is left out, both calls reach GetExpensesByTypeAsync with identical arguments.
        /// </summary>
        public async Task<IEnumerable<Expense>> GetAllAsync(Guid vehicleId, int expenseType, bool isDeleted = false)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork uow = new();
            expenses = await new ExpenseService(uow).GetExpensesByTypeAsync(expenseType, 0, vehicleId, isDeleted);

            return expenses;
        }

        public async Task<IEnumerable<Expense>> GetAllAsync(Guid vehicleId, int expenseType, DateTime filterDate, bool isDeleted = false)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork uow = new();
            expenses = await new ExpenseService(uow).GetExpensesAsync(vehicleId, expenseType, filterDate, isDeleted);

            return expenses;
        }

        /// <summary>
        /// The argument order differs from the overloads above: expenseType comes first, and
        /// vehicleId is optional with a default of new Guid().
        /// </summary>
        public async Task<IEnumerable<Expense>> GetAllAsync(int expenseType, int year = 0, Guid vehicleId = new Guid(), bool isDeleted = false)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork uow = new();
            expenses = await new ExpenseService(uow).GetExpensesByTypeAsync(expenseType, year, vehicleId, isDeleted);

            return expenses;
        }

        /// <summary>
        /// The expenses of the primary vehicle that the report sums (0: all, 1: fuel, 2: maintenance), from the start
        /// to the end of the period that the filter index or the preference chose.
        /// </summary>
        public async Task<IEnumerable<Expense>> GetExpensesByReportTypeAndFilterIndex(int reportType, int filterIndex, int? preferenceValue, DateTime startDateTime, DateTime endDateTime)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork uow = new();
            expenses = await new ExpenseService(uow).GetExpensesByReportTypeAsync(reportType, startDateTime, endDateTime);

            return expenses;
        }
    }
}
