/*
 * Wraps maintenance reads and writes for callers that do not manage database lifetimes. Every
 * method opens its own EFRepositoryUnitOfWork, builds a MaintenanceService on it, awaits one
 * service call and disposes the unit of work when the using block exits. No context or state is
 * shared between calls, so they can be made in any order. The query methods differ only in which
 * specification they hand to the service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.Specification.Business;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class MaintenanceAgent : AgentBase, IMaintenanceAgent
    {
        public async Task<Maintenance> GetMaintenanceByIdAsync(Guid id)
        {
            // The await sits inside the using block so the context stays open until the service
            // call finishes; returning the task without awaiting it would dispose the context
            // while the query may still be running.
            using (var context = new EFRepositoryUnitOfWork())
            {
                return await new MaintenanceService(context).GetMaintenanceByIdAsync(id);
            }
        }

        public async Task<IEnumerable<Maintenance>> GetMaintenanceByVehicleId(Guid vehicleId)
        {
            using (var context = new EFRepositoryUnitOfWork())
            {
                // Filtering by vehicle is expressed as a specification object, so this query uses
                // the same GetMaintenancesAsync service path as the general queries.
                MaintenanceByVehicleIdSpecification specification = new MaintenanceByVehicleIdSpecification(vehicleId);
                return await new MaintenanceService(context).GetMaintenancesAsync(specification);
            }
        }

        public async Task<IEnumerable<Maintenance>> GetMaintenancesAsync(bool isDeleted = false)
        {
            using (var context = new EFRepositoryUnitOfWork())
            {
                // isDeleted defaults to false and is passed, with this fresh specification, to the
                // base class's ApplySpecification before the specification reaches the service.
                MaintenanceSpecification specification = new MaintenanceSpecification();
                ApplySpecification(specification, isDeleted);
                return await new MaintenanceService(context).GetMaintenancesAsync(specification);
            }
        }

        /// <summary>
        /// Lets callers supply any prebuilt specification, which is forwarded unchanged to the
        /// service.
        /// </summary>
        public async Task<IEnumerable<Maintenance>> GetMaintenancesAsync(ISpecification<Maintenance> specification)
        {
            using (var context = new EFRepositoryUnitOfWork())
            {
                return await new MaintenanceService(context).GetMaintenancesAsync(specification);
            }
        }

        public async Task<int> UpdateMaintenanceAsync(Maintenance maintenance)
        {
            using (var context = new EFRepositoryUnitOfWork())
            {
                int result = await new MaintenanceService(context).UpdateMaintenanceAsync(maintenance);

                return result;
            }
        }

        public async Task<int> DeleteMaintenanceAsync(Jalvelix.EF.Models.Maintenance maintenance)
        {
            using (var context = new EFRepositoryUnitOfWork())
            {
                int result = await new MaintenanceService(context).DeleteMaintenanceAsync(maintenance);

                return result;
            }
        }

        public async Task<int> AddMaintenanceAsync(Maintenance maintenance, List<Guid> supportingDocumentsIds)
        {
            using (var context = new EFRepositoryUnitOfWork())
            {
                // The supporting document ids travel with the maintenance record in one service
                // call on the same unit of work.
                int result = await new MaintenanceService(context).AddMaintenanceAsync(maintenance, supportingDocumentsIds);

                return result;
            }
        }

        public async Task<int> PurgeMaintenanceAsync(Guid id, Guid expenseId)
        {
            using (var context = new EFRepositoryUnitOfWork())
            {
                int result = await new MaintenanceService(context).PurgeMaintenanceAsync(id, expenseId);

                return result;
            }
        }

        public async Task<int> DeleteAllMaintenancesAsync()
        {
            using (var context = new EFRepositoryUnitOfWork())
            {
                return await new MaintenanceService(context).DeleteAllMaintenancesAsync();
            }
        }

        public async Task<IEnumerable<Maintenance>> GetMaintenanceYearsAsync(Guid vehicleId)
        {
            using (var context = new EFRepositoryUnitOfWork())
            {
                return await new MaintenanceService(context).GetMaintenanceYearsAsync(vehicleId);
            }
        }
    }
}
