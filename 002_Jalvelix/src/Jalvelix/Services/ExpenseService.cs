using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using Jalvelix.ViewModels;
using Microsoft.Extensions.Logging;

namespace Jalvelix.Services
{
    public partial class ExpenseService : IExpenseService
    {
        public IRepositoryUnitOfWork _UnitOfWork;
        IExpenseCloudKit _ExpenseCloudKit;

        public ExpenseService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
            // Taken once at construction; while it is null, every cloud update is skipped.
            _ExpenseCloudKit = _UnitOfWork.GetCloudKit<IExpenseCloudKit>();
        }

        /// <summary>
        /// Creates an expense in the local DB and in the cloud
        /// </summary>
        /// <param name="expense">Expense to create</param>
        /// <returns></returns>
        public async Task<int> InsertExpenseAsync(Expense expense)
        {
            // A null expense does nothing. The result is 0 either way, so it isn't a count of rows
            // written.
            if (expense != null)
            {
                await _UnitOfWork.ExpenseRepository.AddExpenseAsync(expense);

                // Runs after the local change, since it sends the list it reads back from the
                // repository.
                await UpdateExpensesCloudAsync();
            }

            return default(int);
        }

        /// <summary>
        /// Updates an expense in the local DB and in the cloud
        /// </summary>
        /// <param name="expense">Expense to update</param>
        /// <returns></returns>
        public async Task<int> UpdateExpenseAsync(Expense expense)
        {
            if (expense != null)
            {
                // A null expense skips both the update and the cloud step; the result is always 0.
                _UnitOfWork.ExpenseRepository.UpdateExpense(expense);

                await UpdateExpensesCloudAsync();
            }

            return default(int);
        }

        /// <summary>
        /// Deletes an expense by Expense Id in the local DB and in the cloud
        /// </summary>
        /// <param name="id">ExpenseId of the expense to delete</param>
        /// <returns></returns>
        public async Task<int> DeleteExpenseAsync(Guid id)
        {
            // Guid.Empty skips both the delete and the cloud step.
            if (id != Guid.Empty)
            {
                // The expense is looked up by Id first, and the repository is handed the entity.
                await _UnitOfWork.ExpenseRepository.DeleteExpenseAsync(await GetExpenseByIdAsync(id));
                await UpdateExpensesCloudAsync();
            }

            return default(int);
        }

        /// <summary>
        /// Gets all expense data
        /// </summary>
        /// <returns>List of all expenses</returns>
        public async Task<IEnumerable<Expense>> GetAllExpensesAsync()
        {
            return await _UnitOfWork.ExpenseRepository.GetExpensesAsync();
        }

        /// <summary>
        /// Gets all expense data by specification
        /// </summary>
        /// <returns>List of all expenses</returns>
        public async Task<IEnumerable<Expense>> GetExpenseAsync(ISpecification<Expense> specification)
        {
            return await _UnitOfWork.ExpenseRepository.GetExpensesAsync(specification);
        }

        /// <summary>
        /// Gets all expenses by vehicle
        /// </summary>
        /// <returns>List of all expenses</returns>
        /// <param name="vehicleId">Vehicle to get expenses for</param>
        public async Task<IEnumerable<Expense>> GetExpenseByVehicleAsync(Guid vehicleId)
        {
            return await _UnitOfWork.ExpenseRepository.GetExpensesAsync(vehicleId);
        }

        /// <summary>
        /// Gets all expenses by VehicleId
        /// </summary>
        /// <returns>All expenses</returns>
        /// <param name="vehicleId">VehicleId of the vehicle to get expenses for</param>
        /// <param name="isDeleted">True to include deleted expenses, false to exclude deleted expenses</param>
        public async Task<IEnumerable<Expense>> GetExpenseByVehicleAsync(Guid vehicleId, bool isDeleted)
        {
            // Passes isDeleted on unchanged; GetExpensesAsync(vehicleId, isDeleted) in the other
            // part of the class comes through here.
            return await _UnitOfWork.ExpenseRepository.GetExpensesAsync(vehicleId, isDeleted);
        }

        /// <summary>
        /// Gets all expenses by vehicle and deleted flag
        /// </summary>
        /// <param name="vehicleId">Vehicle to get expenses for</param>
        /// <param name="isDeleted">Deleted flag</param>
        /// <param name="filterDate">Date to filter the expenses by</param>
        /// <param name="expenseType">Expense type to filter expenses by</param>
        /// <returns></returns>
        public async Task<IEnumerable<Expense>> GetExpenseByVehicleAndDateAsync(Guid vehicleId, bool isDeleted, DateTime filterDate, int expenseType)
        {
            return await _UnitOfWork.ExpenseRepository.GetExpensesAsync(vehicleId, expenseType, filterDate, isDeleted);
        }

        /// <summary>
        /// Gets all expenses by vehicle and year
        /// </summary>
        /// <param name="vehicleId">Vehicle to get expenses for</param>
        /// <param name="isDeleted">Deleted flag</param>
        /// <param name="expenseType">Expense type to filter expenses by</param>
        /// <param name="year">Year the expenses are for</param>
        /// <returns></returns>
        public async Task<IEnumerable<Expense>> GetExpenseByVehicleAndYearAsync(Guid vehicleId, bool isDeleted, int expenseType, int year)
        {
            return await _UnitOfWork.ExpenseRepository.GetExpensesByTypeAsync(expenseType, year, vehicleId, isDeleted);
        }
    }
}
