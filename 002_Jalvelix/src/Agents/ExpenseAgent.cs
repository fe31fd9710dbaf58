using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class ExpenseAgent : AgentBase, IExpenseAgent
    {
        public ExpenseAgent()
        {
        }

        public async Task<int> InsertAsync(Expense expense)
        {
            int rows;
            using EFRepositoryUnitOfWork tractor = new();
            rows = await tractor.Expenses.InsertAsync(expense);
            rows += await tractor.SaveAsync();

            return rows;
        }

        public async Task<int> UpdateAsync(Expense expense)
        {
            int rows;
            using EFRepositoryUnitOfWork tractor = new();
            rows = await tractor.Expenses.UpdateAsync(expense);
            rows += await tractor.SaveAsync();

            return rows;
        }

        public async Task<int> DeleteAsync(Guid id)
        {
            int rows;
            using EFRepositoryUnitOfWork tractor = new();
            rows = await tractor.Expenses.DeleteAsync(id);
            rows += await tractor.SaveAsync();

            return rows;
        }

        public async Task<int> DeleteAsync(Expense expense)
        {
            int rows;
            using EFRepositoryUnitOfWork tractor = new();
            rows = await tractor.Expenses.DeleteAsync(expense);
            rows += await tractor.SaveAsync();

            return rows;
        }

        public async Task<Expense> GetAsync(Guid id)
        {
            Expense expense;
            using EFRepositoryUnitOfWork tractor = new();
            expense = await tractor.Expenses.GetAsync(id);

            return expense;
        }

        public async Task<IEnumerable<Expense>> GetAllAsync(bool isDeleted)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork tractor = new();
            expenses = await tractor.Expenses.GetAllAsync(isDeleted);

            return expenses;
        }

        public async Task<IEnumerable<Expense>> GetAllAsync(ISpecification<Expense> specification)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork tractor = new();
            expenses = await tractor.Expenses.GetAllAsync(specification);

            return expenses;
        }

        public async Task<IEnumerable<Expense>> GetAllAsync(Guid vehicleId, bool isDeleted = false)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork tractor = new();
            expenses = await tractor.Expenses.GetAllAsync(vehicleId, isDeleted);

            return expenses;
        }

        public async Task<IEnumerable<Expense>> GetAllAsync(Guid vehicleId, int expenseType, bool isDeleted = false)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork tractor = new();
            expenses = await tractor.Expenses.GetAllAsync(vehicleId, expenseType, isDeleted);

            return expenses;
        }

        public async Task<IEnumerable<Expense>> GetAllAsync(Guid vehicleId, int expenseType, DateTime filterDate, bool isDeleted = false)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork tractor = new();
            expenses = await tractor.Expenses.GetAllAsync(vehicleId, expenseType, filterDate, isDeleted);

            return expenses;
        }

        public async Task<IEnumerable<Expense>> GetAllAsync(int expenseType, int year = 0, Guid vehicleId = new Guid(), bool isDeleted = false)
        {
            IEnumerable<Expense> expenses;
            using EFRepositoryUnitOfWork tractor = new();
            expenses = await tractor.Expenses.GetAllAsync(expenseType, year, vehicleId, isDeleted);

            return expenses;
        }
    }
}
