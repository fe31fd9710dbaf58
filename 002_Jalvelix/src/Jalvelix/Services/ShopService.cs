using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Enums;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;

namespace Jalvelix.Services
{
    public class ShopService : IShopService
    {
        public IRepositoryUnitOfWork _UnitOfWork;
        IShopCloudKit _ShopCloudKit;
        public ShopService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }

        public async Task<int> DeleteShopAsync(Shop shop)
        {
            try
            {
                await _UnitOfWork.ShopRepository.DeleteAsync(shop);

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

        public async Task<Shop> GetShopAsync(Guid id)
        {
            return await _UnitOfWork.ShopRepository.GetByIdAsync(id);
        }

        public async Task<IEnumerable<Shop>> GetShopsAsync(bool isDeleted)
        {
            var specification = new ShopsByDeletedFilterSpecification
                    (
                        isDeleted
                    );

            return await _UnitOfWork.ShopRepository.GetWithSpecificationAsync(specification);

        }

        public async Task<IEnumerable<RelatedRecord>> GetActiveToDoListAsync(Guid id)
        {
            var specification = new ShopActiveToDoByIdSpecification
                    (
                        id,
                        4, //.planning to do
                        false //not deleted
                    );

            return await _UnitOfWork.RelatedRecordRepository.GetWithSpecificationAsync(specification);

        }

        public async Task<int> SaveShopAsync(Shop shop)
        {

            try
            {
                await _UnitOfWork.ShopRepository.InsertAsync(shop);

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

        public async Task<int> UpdateShopAsync(Shop shop)
        {
            try
            {
                await _UnitOfWork.ShopRepository.UpdateAsync(shop);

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



        public async Task<JalvelixEvent> GetLastJalvelixEventForShop(Guid sourceId)
        {
            var lastEvent = await _UnitOfWork.JalvelixEventRepository
                                          .SingleOrDefaultAsync(
                                           new JalvelixEventByShopIdByTransactionType(sourceId,
                                                                                              (int)TransactionTypeEnum.ShopCreated));

            return lastEvent;
        }

        public async Task<int> InsertJalvelixEventForNewShopAsync(Shop newShop)
        {

            JalvelixEvent jalvelixEvent = new JalvelixEvent();

            //Software Version
            var currentSoftware = await _UnitOfWork.PreferenceRepository.GetByIdAsync(new Guid("77124c, eb - 9064 - 4ec1 - 86ea - 311de5de0d15"));
            double version = 1.1;
            double.TryParse(currentSoftware.Value, out version);

            jalvelixEvent.SourceId = (Guid) newShop.Id;
            jalvelixEvent.Id = Guid.NewGuid();
            jalvelixEvent.RelatedId = newShop.RelatedId;
            jalvelixEvent.SyncStatus = (int)SyncStatusEnum.Waiting;
            jalvelixEvent.VersionNumber = version;
            jalvelixEvent.Created = DateTime.UtcNow;
            jalvelixEvent.Modified = DateTime.UtcNow;
            jalvelixEvent.Message = "New Shop added for the Name, " + newShop.CompanyName + ", with Transaction Type: New Shop, Created Date: " + newShop.Created.ToPrintDate();
            jalvelixEvent.EventDate = DateTime.UtcNow;
            jalvelixEvent.Duration = TimeSpan.FromSeconds(0);
            jalvelixEvent.EventLocation = "";
            jalvelixEvent.TransactionType = (int)TransactionTypeEnum.ShopCreated;
            jalvelixEvent.RecordOwner = 0;
            jalvelixEvent.IsDeleted = false;

            return await _UnitOfWork.JalvelixEventRepository.InsertAsync(jalvelixEvent);
        }

        public async Task<int> UpdateJalvelixEventForShopAsync(Shop shop, int transactionType)
        {
            var jalvelixEvent = await GetLastJalvelixEventForShop(shop.Id);

            if (jalvelixEvent is null)
            {
                return await InsertJalvelixEventForNewShopAsync(shop);
            }

            // Get Software Version
            var currentSoftware = await _UnitOfWork.PreferenceRepository.GetByIdAsync(new Guid("77124c, eb - 9064 - 4ec1 - 86ea - 311de5de0d15"));
            double version = 1.1;
            double.TryParse(currentSoftware.Value, out version);

            //Get message
            string message = "This Shop was modified ";

            if (transactionType.Equals((int)TransactionTypeEnum.ShopCreated))
            {
                message = "This Shop was created on ";
            }

            jalvelixEvent.SyncStatus = (int)SyncStatusEnum.Current;
            jalvelixEvent.VersionNumber = version;
            jalvelixEvent.Modified = DateTime.UtcNow;
            jalvelixEvent.Message = message + DateTime.UtcNow.ToPrintDate();

            return await _UnitOfWork.JalvelixEventRepository.UpdateAsync(jalvelixEvent);
        }

        public async Task<IEnumerable<RelatedRecord>> GetAllTransactionsForShopAsync(Guid id)
        {
            var specification = new ShopCompleteTransactionsById
                    (
                        id,
                        (int)StatusEnum.Delivered, //order status
                        (int)InvoiceStatusEnum.Invoiced, //invoice status
                        (int)DebtStatusEnum.NotCompleted //debit status
                    );

            return await _UnitOfWork.RelatedRecordRepository.GetWithSpecificationAsync(specification);

        }
    }
}
