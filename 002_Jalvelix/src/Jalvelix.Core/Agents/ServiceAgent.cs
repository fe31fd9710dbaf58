using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;
using Jalvelix.Utilities;
using Jalvelix.IContracts;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class ServiceAgent : AgentBase, IServiceAgent
    {
        public ServiceAgent()
        {
        }

        public Task<IEnumerable<ScheduledService>> GetAll(bool isDeleted)
        {
            return GetAll(new ServiceSpec(), isDeleted);
        }

        public async Task<IEnumerable<ScheduledService>> GetAll(ISpecification<ScheduledService> specification, bool isDeleted)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                specification = specification ?? new ServiceSpec();
                ApplySpecification(specification, isDeleted);
                return await unitOfWork.Repository.GetAll(specification);
            }
        }

        public async Task<ScheduledService> Get(Guid id)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await unitOfWork.Repository.Get(id);
            }
        }

        public async Task<int> Add(ScheduledService scheduledService)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                int result = await unitOfWork.Repository.Add(scheduledService);
                return result;
            }
        }

        public async Task<int> Update(ScheduledService scheduledService)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                int result = await unitOfWork.Repository.Update(scheduledService);
                return result;
            }
        }

        public async Task<int> Delete(Guid id, bool isDeleted)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                int result = await unitOfWork.Repository.Delete(id, isDeleted);
                return result;
            }
        }

        public async Task<JalvelixEvent> GetLastEvent(Guid sourceId)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await unitOfWork.Repository.GetLastEvent(sourceId);
            }
        }

        public async Task<int> AddService(JalvelixEvent jalvelixEvent)
        {
            using (EFRepositoryUnitOfWork unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await unitOfWork.Repository.AddEvent(jalvelixEvent);
            }
        }
    }
}
