/*
 * Exposes vehicle data operations by wrapping each call to VehicleService in a fresh
 * EFRepositoryUnitOfWork. Every method follows one pattern: create the unit of work, construct a
 * service around it, await the service method, and let the using block dispose the unit of work
 * once the await completes. No state is kept between calls, so each operation runs against its own
 * unit of work and callers need no particular call order. GetVehicleMediaAsync alone reshapes
 * results, copying Media entities into MediaItem objects before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Jalvelix.UoW;
using System.Threading.Tasks;
using Jalvelix.Models;

namespace Jalvelix.Agents
{
    /// <summary>
    /// Declares no fields of its own, so separate calls never share a unit of work.
    /// </summary>
    public class VehicleAgent : AgentBase, IVehicleAgent
    {
        public async Task<int> AddVehicleAsync(Vehicle vehicle)
        {
            // The await sits inside the using block, so the unit of work is disposed only after
            // the service task finishes; returning the task un-awaited from here would dispose it
            // while the service could still be using it.
            using (var uow = new EFRepositoryUnitOfWork())
            {
                // The service's integer result is returned unchanged, with no check on its value.
                var affectedRows = await new VehicleService(uow).AddVehicleAsync(vehicle);
                return affectedRows;
            }
        }

        public async Task<int> UpdateVehicleAsync(Vehicle vehicle)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new VehicleService(uow).UpdateVehicleAsync(vehicle);
            }
        }

        public async Task<int> DeleteVehicleAsync(Vehicle vehicle)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new VehicleService(uow).DeleteVehicleAsync(vehicle);
            }
        }

        public async Task<int> DeleteAllVehiclesAsync()
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new VehicleService(uow).DeleteAllVehiclesAsync();
            }
        }

        /// <summary>
        /// Takes only an id, unlike DeleteVehicleAsync which takes the whole entity; both forward
        /// straight to the service.
        /// </summary>
        public async Task<int> PurgeVehicleAsync(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new VehicleService(uow).PurgeVehicleAsync(id);
            }
        }

        /// <summary>
        /// Awaits completion only; no value is handed back to the caller.
        /// </summary>
        public async Task SetPrimaryVehicleAsync(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                await new VehicleService(uow).SetPrimaryVehicleAsync(id);
            }
        }

        public async Task<Vehicle> GetVehicleByIdAsync(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new VehicleService(uow).GetVehicleByIdAsync(id);
                return result;
            }
        }

        /// <summary>
        /// With no argument, isDeleted is false; the flag is forwarded to the service as given.
        /// </summary>
        public async Task<IEnumerable<Vehicle>> GetVehiclesAsync(bool isDeleted = false)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new VehicleService(uow).GetVehiclesAsync(isDeleted);
                return result;
            }
        }

        /// <summary>
        /// Overload that lets the caller supply the filter as an ISpecification instead of the
        /// isDeleted flag.
        /// </summary>
        public async Task<IEnumerable<Vehicle>> GetVehiclesAsync(ISpecification<Vehicle> specification)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new VehicleService(uow).GetVehiclesAsync(specification);
                return result;
            }
        }

        public async Task<IEnumerable<MediaItem>> GetVehicleMediaAsync(ISpecification<Media> specification)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                // The service returns Media entities; they are copied field by field into
                // MediaItem objects below.
                var media = await new VehicleService(uow).GetVehicleMediaAsync(specification);
                // ToList runs the projection before the using block ends, so the caller gets a
                // finished list that no longer depends on the service's enumerable. MediaFileType
                // is converted with an enum cast, which keeps the underlying value even when it
                // matches no named member.
                return media.Select(m => new MediaItem
                {
                    Id = m.Id,
                    VehicleId = m.VehicleId,
                    Name = m.Name,
                    Description = m.Description,
                    FileName = m.FileName,
                    Extension = m.Extension,
                    MediaFileType = (MediaFileType)m.MediaFileType,
                    Duration = m.Duration,
                    VideoFileName = m.VideoFileName,
                    IsPinned = m.IsPinned,
                    IsTagged = m.IsTagged,
                    LastUpdatedDate = m.LastUpdatedDate,
                    DateTaken = m.DateTaken,
                    NeedsRefresh = m.NeedsRefresh,
                    Sequence = m.Sequence,
                }).ToList();
            }
        }

        /// <summary>
        /// Unlike the other writers it takes MediaItem and VehicleItem objects, passed to the
        /// service without conversion.
        /// </summary>
        public async Task<int> AddVehicleMediaAsync(IEnumerable<MediaItem> media, VehicleItem vehicle)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new VehicleService(uow).AddVehicleMediaAsync(media, vehicle);
            }
        }

        public async Task<IEnumerable<RelatedRecord>> GetVehicleRelatedRecordsAsync(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new VehicleService(uow).GetVehicleRelatedRecordsAsync(id);
                return result;
            }
        }

        public async Task<int> AddVehicleImageAsync(VehicleImage vehicleImage)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new VehicleService(uow).AddVehicleImageAsync(vehicleImage);
            }
        }

        public async Task<int> DeleteVehicleImageAsync(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new VehicleService(uow).DeleteVehicleImageAsync(id);
            }
        }

        public async Task UpdateVehicleImageAsync(VehicleImage vehicleImage)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                await new VehicleService(uow).UpdateVehicleImageAsync(vehicleImage);
            }
        }

        /// <summary>
        /// Filters by vehicle id, with isDeleted defaulting to false; both are passed through as
        /// given.
        /// </summary>
        public async Task<IEnumerable<VehicleImage>> GetVehicleImagesAsync(Guid vehicleId, bool isDeleted = false)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new VehicleService(uow).GetVehicleImagesAsync(vehicleId, isDeleted);
                return result;
            }
        }

        public async Task<IEnumerable<int>> GetMediaYearsAsync(Guid vehicleId, MediaFileType mediaType)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new VehicleService(uow).GetMediaYearsAsync(vehicleId, mediaType);
                return result;
            }
        }

        /// <summary>
        /// Both ids go to the service in the same order, and the int it returns is passed back.
        /// </summary>
        public async Task<int> UpdateVehicleCoverPhotoAsync(Guid vehicleId, Guid VehicleCoverId)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new VehicleService(uow).UpdateVehicleCoverPhotoAsync(vehicleId, VehicleCoverId);
            }
        }
    }
}
