using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;

namespace Jalvelix.Services
{
    public class VehicleInsuranceService: IVehicleInsuranceService
    {

        public IRepositoryUnitOfWork _UnitOfWork;
        private IVehicleInsuranceCloudKit _VehicleInsuranceCloudKit;

        public VehicleInsuranceService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }

        public async Task<int> AddAsync(VehicleInsurance insurance)
        {
            await _UnitOfWork.VehicleInsurances.AddAsync(insurance);

            await _UnitOfWork.CarInsurancePolicyTransactions.AddAsync(new CarInsurancePolicyTransaction()
            {
                PaymentReference = insurance.PaymentReference,
                PolicyStartDate = insurance.PolicyStartDate,
                PolicyEndDate = insurance.PolicyEndDate,
                VehicleInsuranceId = insurance.Id,
                TransactionType = (int)CarInsuranceTransactionType.PolicyTransactions,
                UpdatedBy = Settings.UserLogin,
                UpdatedDate = DateTime.Now
            });

            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task AddAsync(VehicleInsurance insurance, int transactionType)
        {
            await _UnitOfWork.VehicleInsurances.AddAsync(insurance);
            await _UnitOfWork.CarInsurancePolicyTransactions.AddAsync(new CarInsurancePolicyTransaction()
            {
                PaymentReference = insurance.PaymentReference,
                PolicyStartDate = insurance.PolicyStartDate,
                PolicyEndDate = insurance.PolicyEndDate,
                VehicleInsuranceId = insurance.Id,
                TransactionType = transactionType,
                UpdatedBy = Settings.UserLogin,
                UpdatedDate = DateTime.Now
            });
            await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<int> AddExAsync(VehicleInsurance insurance)
        {
            await _UnitOfWork.VehicleInsurances.AddAsync(insurance);
            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<VehicleInsurance> GetAsync(Guid id)
        {
            return await _UnitOfWork.VehicleInsurances.GetByIdAsync(id);
        }

        public async Task<IEnumerable<VehicleInsurance>> GetAllAsync(bool isDeleted)
        {
            return await _UnitOfWork.VehicleInsurances.GetAllAsync(isDeleted);
        }

        public async Task<int> UpdateAsync(VehicleInsurance insurance)
        {
            var res = await _UnitOfWork.VehicleInsurances.GetByIdAsync(insurance.Id);
            await _UnitOfWork.VehicleInsurances.UpdateAsync(insurance);
            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<int> DeleteAsync(Guid id)
        {
            await _UnitOfWork.VehicleInsurances.DeleteAsync(id);
            return await _UnitOfWork.SaveChangesAsync();
        }
        public async Task<int> DeleteAsync(Guid id, int transactionType)
        {
            if (transactionType == (int)CarInsuranceTransactionType.PolicyHistory)
                _UnitOfWork.CarInsurancePolicyTransactions.Delete(id);
            else
               await _UnitOfWork.VehicleInsurances.DeleteAsync(id);
            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<int> ArchiveTransactions(VehicleInsurance vehicle)
        {
            await _UnitOfWork.CarInsurancePolicyTransactions.AddAsync(new CarInsurancePolicyTransaction()
            {
                PaymentReference = vehicle.PaymentReference,
                PolicyStartDate = vehicle.PolicyStartDate,
                PolicyEndDate = vehicle.PolicyEndDate,
                VehicleInsuranceId = vehicle.Id,
                TransactionType = (int)CarInsuranceTransactionType.PolicyTransactions,
                UpdatedBy = Settings.UserLogin,
                UpdatedDate = DateTime.Now
            });

            var insurance = await _UnitOfWork.VehicleInsurances.GetByIdAsync(vehicle.Id);
            insurance.TransactionType = (int)CarInsuranceTransactionType.PolicyHistory;
            insurance.PaymentReference = vehicle.PaymentReference;
            insurance.PolicyStartDate = vehicle.PolicyStartDate;
            insurance.PolicyEndDate = vehicle.PolicyEndDate;
            _UnitOfWork.VehicleInsurances.Update(insurance);
            return await _UnitOfWork.SaveChangesAsync();
        }

    }
}
