using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.RepositorySpecifications;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class VehicleInsuranceAgent : AgentBase, IVehicleInsuranceAgent
    {
        public async Task<int> AddVehicleInsurance(VehicleInsurance insurance)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                uow.VehicleInsuranceRepository.Add(insurance);
                var affectedRows = await uow.CompleteAsync();
                return affectedRows;
            }
        }

        public async Task<int> UpdateVehicleInsurance(VehicleInsurance insurance)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                uow.VehicleInsuranceRepository.Update(insurance);
                var affectedRows = await uow.CompleteAsync();
                return affectedRows;
            }
        }

        public async Task<int> ToggleLikeVehicleInsurance(VehicleInsurance insurance)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                uow.VehicleInsuranceRepository.ToggleLike(insurance);
                var affectedRows = await uow.CompleteAsync();
                return affectedRows;
            }
        }

        public async Task<VehicleInsurance> FindVehicleInsurance(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await uow.VehicleInsuranceRepository.Find(id);
                return result;
            }
        }

        public async Task<IEnumerable<VehicleInsurance>> GetAllVehicleInsurances(bool isDeleted = false)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await uow.VehicleInsuranceRepository.GetAll(isDeleted);
                return result;
            }
        }

        public async Task<int> DeleteVehilceInsurance(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                uow.VehicleInsuranceRepository.Delete(id);
                var affectedRows = await uow.CompleteAsync();
                return affectedRows;
            }
        }
    }
}
