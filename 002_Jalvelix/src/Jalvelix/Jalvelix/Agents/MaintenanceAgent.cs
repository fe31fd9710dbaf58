using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.Controllers;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Specifications.Maintenance;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class MaintenanceAgent : AgentBase, IMaintenanceAgent
    {
        public async Task<Maintenance> GetById(Guid id)
        {
            using (var context = new EFRepositoryUnitOfWork(nameof(GetById)))
            {
                return await _Db.MaintenanceRepository.GetByKey(id);
            }
        }

        public async Task<IEnumerable<Maintenance>> GetMaintenanceByVehicleId(Guid vehicleId)
        {
            using (var context = new EFRepositoryUnitOfWork(nameof(GetMaintenanceByVehicleId)))
            {
                MaintenanceByVehicleIdSpecification specification = new MaintenanceByVehicleIdSpecification(vehicleId);
                return await _Db.MaintenanceRepository.AllMatching(specification);
            }
        }

        public async Task<IEnumerable<Maintenance>> GetMaintenance(bool isDeleted)
        {
            using (var context = new EFRepositoryUnitOfWork(nameof(GetMaintenanceByVehicleId)))
            {
                MaintenanceSpecification specification = new MaintenanceSpecification();
                return await _Db.MaintenanceRepository.AllMatching(specification);
            }
        }

        public async Task<IEnumerable<Maintenance>> GetMaintenance(ISpecification<Maintenance> specification)
        {
            using (var context = new EFRepositoryUnitOfWork(nameof(GetMaintenanceByVehicleId)))
            {
                return await _Db.MaintenanceRepository.AllMatching(specification);
            }
        }

        public async Task<int> InsertUpdateMaintenance(Maintenance maintenance)
        {
            using (var context = new EFRepositoryUnitOfWork(nameof(InsertUpdateMaintenance)))
            {
                int result = await _Db.MaintenanceRepository.InsertOrUpdate(maintenance);

                return result;
            }
        }

        public async Task<int> MarkDeleted(Jalvelix.EF.Models.Maintenance maintenance)
        {
            using (var context = new EFRepositoryUnitOfWork(nameof(MarkDeleted)))
            {
                int result = await _Db.MaintenanceRepository.MarkAsDeleted(maintenance);

                return result;
            }
        }

        public async Task<int> UpsertWithNewSupportingDocuments(Maintenance maintenance, List<Guid> supportingDocumentsIds)
        {
            using (var context = new EFRepositoryUnitOfWork(nameof(UpsertWithNewSupportingDocuments)))
            {
                int result = await _Db.MaintenanceRepository.UpsertWithNewOneToManyRelations(maintenance, supportingDocumentsIds);

                return result;
            }
        }

        public async Task<int> InsertExpenseMaintenance(Guid id, Guid expenseId)
        {
            using (var context = new EFRepositoryUnitOfWork(nameof(InsertExpenseMaintenance)))
            {
                int result = await _Db.ExpensesMaintenanceRepository.Insert(
                    new EF.Models.ExpenseMaintenance
                    {
                        Maintenance_Id = id,
                        Expense_Id = expenseId
                    });

                return result;
            }
        }
    }
}
