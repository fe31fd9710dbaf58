using System;
using System.Collections.Generic;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.RepositorySpecifications;
using Jalvelix.DataTransform;
using Jalvelix.UoW;
using System.Threading.Tasks;
using Jalvelix.Exceptions;
using Jalvelix.Models;
using Jalvelix.Helpers;

namespace Jalvelix.Agents
{
    public class VehicleAgent : AgentBase, IVehicleAgent
    {
        public async Task<int> AddVehicle(Vehicle vehicle)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                uow.VehicleRepository.Add(vehicle);
                var affectedRows = await uow.CompleteAsync();
                return affectedRows;
            }
        }

        public async Task<int> UpdateVehicle(Vehicle vehicle)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                uow.VehicleRepository.Update(vehicle);
                return await uow.CompleteAsync();
            }
        }

        public async Task<int> ToggleLike(Vehicle vehicle)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                uow.VehicleRepository.ToggleLike(vehicle);
                return await uow.CompleteAsync();
            }
        }

        public async Task<int> DeleteVehicle(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                uow.VehicleRepository.Delete(id);
                return await uow.CompleteAsync();
            }
        }

        public async Task<Vehicle> FindVehicle(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await uow.VehicleRepository.Find(id);
                return result;
            }
        }

        public async Task<IEnumerable<Vehicle>> GetAllVehicles(bool isDeleted = false)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await uow.VehicleRepository.GetAll(isDeleted);
                return result;
            }
        }

        public async Task<IEnumerable<Vehicle>> GetVehiclesBySpecification(ISpecification<Vehicle> specification)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await uow.VehicleRepository.FilterAsync(specification);
                return result;
            }
        }

        public async Task<IEnumerable<MediaItem>> GetVehicleMedia(ISpecification<Media> specification)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await uow.GetCustomReposity<IVehicleMediaRepository>().FilterAsync(specification);
            }
        }

        public async Task<IEnumerable<RelatedRecord>> GetRelatedRecords(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await uow.VehicleRepository.GetRelatedRecords(id);
                return result;
            }
        }

        public async Task<int> AddVehicleImage(VehicleImage vehicleImage)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                uow.VehicleImageRepository.Add(vehicleImage);
                return await uow.CompleteAsync();
            }
        }

        public async Task<int> DeleteVehicleImage(VehicleImage vehicleImage)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                uow.VehicleImageRepository.Delete(vehicleImage.Id);
                return await uow.CompleteAsync();
            }
        }

        public async Task<IEnumerable<VehicleImage>> GetAllVehicleImages(Guid vehicleId, bool isDeleted = false)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await uow.VehicleImageRepository.GetAllBy(vehicleId, isDeleted);
                return result;
            }
        }

        public async Task<IEnumerable<int>> FindVehicleMediaCovers(Guid vehicleId, MediaFileType mediaType)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await uow.VehicleMediaRepository.FindVehicleMediaCovers(vehicleId, mediaType);
                return result;
            }
        }
    }
}
