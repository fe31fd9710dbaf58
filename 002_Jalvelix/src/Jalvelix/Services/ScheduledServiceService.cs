using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;

namespace Jalvelix.Services
{
    public class ScheduledServiceService : IScheduledServiceService
    {
        public IRepositoryUnitOfWork _UnitOfWork;
        IScheduledServiceCloudKit _ScheduledServiceCloudKit;
        public ScheduledServiceService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }

        public async Task<int> DeleteScheduledServiceAsync(ScheduledService maintenance)
        {
            try
            {
                await _UnitOfWork.ScheduledServiceRepository.DeleteAsync(maintenance);

                return await _UnitOfWork.Commit();
            }
            catch
            {
                try
                {
                    await _UnitOfWork.Rollback();
                }
                catch (Exception ex)
                {
                    throw;
                }

                throw;
            }
        }

        public async Task<ScheduledService> GetScheduledServiceAsync(Guid id)
        {
            return await _UnitOfWork.ScheduledServiceRepository.GetByIdAsync(id);
        }
        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesForVehicleAsync(Guid id, bool isDeleted)
        {
            var specification = new ScheduledServicesForVehicleByIdSearchById
                    (
                        id,
                        isDeleted
                    );

            return await _UnitOfWork.ScheduledServiceRepository.GetWithSpecificationAsync(specification);

        }

        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesAsync(ISpecification<ScheduledService> specification)
        {
            return await _UnitOfWork.ScheduledServiceRepository.GetWithSpecificationAsync(specification);
        }

        public async Task<int> SaveScheduledServiceAsync(ScheduledService maintenance)
        {

            try
            {
                await _UnitOfWork.ScheduledServiceRepository.InsertAsync(maintenance);

                return await _UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                try
                {
                    await _UnitOfWork.Rollback();
                }
                catch
                {
                    throw;
                }

                throw;
            }

        }

        public async Task<int> UpdateScheduledServiceAsync(ScheduledService maintenance)
        {
            try
            {
                await _UnitOfWork.ScheduledServiceRepository.UpdateAsync(maintenance);

                return await _UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                try
                {
                    await _UnitOfWork.Rollback();
                }
                catch (Exception rex)
                {
                    throw;
                }

                throw;
            }
        }

        public async Task<JalvelixEvent> GetLastJalvelixEventForScheduledService(Guid sourceId)
        {
            var lastEvent = await _UnitOfWork.JalvelixEventRepository
                                          .SingleOrDefaultAsync(
                                           new JalvelixEventByScheduledServiceIdByTransactionType(sourceId,
                                                                                              (int)TransactionTypeEnum.ScheduledServiceCreated));

            if (lastEvent is null) //if none of the above
            {
                lastEvent = await _UnitOfWork.JalvelixEventRepository.SingleOrDefaultAsync(new JalvelixEventByTransactionTypeLast(19));
            }

            return lastEvent;
        }

        public async Task<int> InsertJalvelixEventForScheduledServiceCreatedAsync(ScheduledService scheduledService)
        {

            var currentSoftware = await _UnitOfWork.PreferenceRepository.GetByIdAsync(new Guid("77124c, eb - 9064 - 4ec1 - 86ea - 311de5de0d15"));
            double version = 1.1;
            double.TryParse(currentSoftware.Value, out version);

            var jalvelixEvent = new JalvelixEvent();
            jalvelixEvent.Id = Guid.NewGuid();
            jalvelixEvent.Created = DateTime.UtcNow;
            jalvelixEvent.Modified = DateTime.UtcNow;
            jalvelixEvent.VersionNumber = version;
            jalvelixEvent.Message = "Scheduled Service [ Name: " + scheduledService.Name + "] was created. ";
            jalvelixEvent.EventDate = DateTime.UtcNow;
            jalvelixEvent.Duration = TimeSpan.FromSeconds(0);
            jalvelixEvent.EventLocation = "";
            jalvelixEvent.RecordOwner = 0;
            jalvelixEvent.SyncStatus = (int)SyncStatusEnum.Waiting;
            jalvelixEvent.TransactionType = (int)TransactionTypeEnum.ScheduledServiceCreated;
            jalvelixEvent.IsDeleted = false;
            jalvelixEvent.SourceId = scheduledService.Id;
            jalvelixEvent.RelatedId = scheduledService.RelatedId;
            jalvelixEvent.Location = await _UnitOfWork.LocationRepository.GetByIdAsync(scheduledService.TransactingAtLocationId);
            jalvelixEvent.LocationId = scheduledService.TransactingAtLocationId;

            return await _UnitOfWork.JalvelixEventRepository.InsertAsync(jalvelixEvent);
        }

        public async Task<int> UpdateJalvelixEventForScheduledServiceCreatedAsync(ScheduledService scheduledService)
        {
            var jalvelixEvent = await GetLastJalvelixEventForScheduledService(scheduledService.Id);

            if (jalvelixEvent is null)
            {
                return await InsertJalvelixEventForScheduledServiceCreatedAsync(scheduledService);
            }

           var currentSoftware = await _UnitOfWork.PreferenceRepository.GetByIdAsync(new Guid("77124c, eb - 9064 - 4ec1 - 86ea - 311de5de0d15"));
            double version = 1.1;
            double.TryParse(currentSoftware.Value, out version);
            jalvelixEvent.Modified = DateTime.UtcNow;
            jalvelixEvent.VersionNumber = version;
            jalvelixEvent.Message = "Scheduled Service [ Name: " + scheduledService.Name + "] was created. ";

           return await _UnitOfWork.JalvelixEventRepository.UpdateAsync(jalvelixEvent);
        }
    }
}
