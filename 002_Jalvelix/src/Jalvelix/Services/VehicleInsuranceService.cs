/*
 * Manages vehicle insurance records over the injected unit of work. Adds and updates call the
 * repository and then save once, returning the save's result; AddVehicleInsuranceAsync and
 * AddExAsync take the same two steps. Purge and both delete methods return the repository's own
 * result with no save made here, so any persistence for them happens inside the repository.
 */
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

        public async Task<int> AddVehicleInsuranceAsync(VehicleInsurance insurance)
        {
            await _UnitOfWork.VehicleInsuranceRepository.AddVehicleInsuranceAsync(insurance);

            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<int> AddExAsync(VehicleInsurance insurance)
        {
            await _UnitOfWork.VehicleInsuranceRepository.AddVehicleInsuranceAsync(insurance);
            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<VehicleInsurance> GetVehicleInsuranceByIdAsync(Guid id)
        {
            return await _UnitOfWork.VehicleInsuranceRepository.GetVehicleInsuranceByIdAsync(id);
        }

        /// <summary>
        /// isDeleted defaults to false, so a call with no argument passes false to the repository.
        /// </summary>
        public async Task<IEnumerable<VehicleInsurance>> GetVehicleInsurancesAsync(bool isDeleted = false)
        {
            return await _UnitOfWork.VehicleInsuranceRepository.GetVehicleInsurancesAsync(isDeleted);
        }

        public async Task<int> UpdateVehicleInsuranceAsync(VehicleInsurance insurance)
        {
            var res = await _UnitOfWork.VehicleInsuranceRepository.GetVehicleInsuranceByIdAsync(insurance.Id);
            // The update call is not awaited; the insurance reaches the store only through the
            // save below.
            _UnitOfWork.VehicleInsuranceRepository.UpdateVehicleInsurance(insurance);
            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<int> PurgeVehicleInsuranceAsync(Guid id)
        {
            return await _UnitOfWork.VehicleInsuranceRepository.PurgeVehicleInsuranceAsync(id);
        }

        /// <summary>
        /// Marks the vehicle insurance deleted.
        /// </summary>
        public async Task<int> DeleteVehicleInsuranceAsync(VehicleInsurance insurance)
        {
            return await _UnitOfWork.VehicleInsuranceRepository.DeleteVehicleInsuranceAsync(insurance);
        }

        /// <summary>
        /// Marks every vehicle insurance deleted.
        /// </summary>
        public async Task<int> DeleteAllVehicleInsurancesAsync()
        {
            return await _UnitOfWork.VehicleInsuranceRepository.DeleteAllVehicleInsurancesAsync();
        }

    }
}
