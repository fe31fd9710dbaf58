/*
 * Vehicle operations for callers, each forwarded to the vehicle repository held by one unit of
 * work passed to the constructor. Write methods usually stage a change in the repository and then
 * call SaveChangesAsync, returning the count it reports. The delete and purge methods return the
 * repository's own result and do not call SaveChangesAsync here. Most methods write any exception
 * to the debug output and rethrow it unchanged, so callers still see the failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix;
using Jalvelix.IContracts;

using Jalvelix.Models;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using System.Linq;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Jalvelix.Services
{
    public class VehicleService : IVehicleService
    {
        #region Public Interface
        /// <summary>
        /// Asks the JIT never to inline this constructor into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VehicleService(IRepositoryUnitOfWork unitOfWork)
        {
            // Every method reaches the repository and the save through this one unit of work, so
            // changes staged by one call stay pending until a SaveChangesAsync runs.
            _UnitOfWork = unitOfWork;
        }
        #endregion

        #region management
        public async Task<int> AddVehicleAsync(Vehicle vehicle)
        {
            try
            {
                // The repository only stages the insert; the following save commits it, so
                // reversing the two would commit nothing new.
                await _UnitOfWork.VehicleRepository.AddVehicleAsync(vehicle);
                int result = await _UnitOfWork.SaveChangesAsync();


                return result;
            }
            catch (Exception e)
            {
                 // Debug.WriteLine is compiled in only for DEBUG builds, and the bare throw keeps
                 // the original stack trace.
                 Debug.WriteLine(e);
                throw;
            }
        }

        public async Task<int> AddVehicleMediaAsync(IEnumerable<MediaItem> media, VehicleItem vehicle)
        {
            try
            {
                var medias = new List<Media>();

                // When the vehicle is not yet stored, it is inserted first and result becomes that
                // save's count; an existing vehicle gives 1 and skips the insert. For example, a
                // new vehicle whose save reports 1 row proceeds to the media, while a save
                // reporting 0 ends the call with 0 and adds no media.
                var result = await _UnitOfWork.VehicleRepository.GetVehicleByIdAsync(vehicle.Id) == null ? await AddVehicleAsync(vehicle.Vehicle) : 1;
                if (result == 0)
                {
                    return 0;
                }
                else
                {
                    // Each item's Media entity is given the vehicle's Id as its VehicleId before
                    // staging; an empty media sequence leaves the list empty.
                    foreach (var item in media)
                    {
                        var entity = item.Media;
                        entity.VehicleId = vehicle.Id;
                        medias.Add(entity);
                    }
                }

                await _UnitOfWork.VehicleRepository.AddVehicleMediaAsync(medias);

                // This second save commits the media rows, and only its count is returned, not the
                // count from the vehicle insert.
                return await _UnitOfWork.SaveChangesAsync();
            }
            catch (Exception e)
            {
                 Debug.WriteLine(e);
                throw;
            }
        }


        public async Task<int> UpdateVehicleAsync(Vehicle vehicle)
        {
            try
            {
                await _UnitOfWork.VehicleRepository.UpdateVehicle(vehicle);
                var result = await _UnitOfWork.SaveChangesAsync();
                return result;

            }
            catch (Exception e)
            {
                 Debug.WriteLine(e);
                throw;
            }
        }

        public async Task<int> UpdateVehicleCoverPhotoAsync(System.Guid vehicleId,System.Guid vehicleCoverPhotoId)
        {
            try
            {
                // Staged first, then committed by the save below.
                await _UnitOfWork.VehicleRepository.UpdateVehicleCoverPhoto(vehicleId, vehicleCoverPhotoId);
                var result = await _UnitOfWork.SaveChangesAsync();

                return result;

            }
            catch (Exception e)
            {
                 Debug.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Has no try/catch, so a failure reaches the caller without the debug output.
        /// </summary>
        public async Task<int> AddVehicleImageAsync(VehicleImage vehiclImage)
        {
            await _UnitOfWork.VehicleRepository.AddVehicleImageAsync(vehiclImage);
            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<int> DeleteVehicleImageAsync(Guid id)
        {
            // Returns whatever the repository reports; no SaveChangesAsync is called in this
            // method.
            return await _UnitOfWork.VehicleRepository.DeleteVehicleImageAsync(id);
        }

        public async Task UpdateVehicleImageAsync(VehicleImage vehicleImage)
        {
            try
            {
                await _UnitOfWork.VehicleRepository.UpdateVehicleImage(vehicleImage);
                // The saved-row count is discarded because this method returns a plain Task.
                await _UnitOfWork.SaveChangesAsync();
            }
            catch (Exception e)
            {
                 Debug.WriteLine(e);
                throw;
            }
        }

        #endregion

        #region public methods
        public async Task<IEnumerable<Vehicle>> GetVehiclesAsync(bool isDeleted)
        {
            try
            {
                // The isDeleted flag is forwarded unchanged; its filtering is done by the
                // repository.
                var result = await _UnitOfWork.VehicleRepository.GetVehiclesAsync(isDeleted);
                return result;
            }
            catch (Exception e)
            {
                 Debug.WriteLine(e);
                throw;
            }
        }

        public async Task<int> DeleteVehicleAsync(Vehicle vehicle)
        {
            try
            {
                // The repository's result is returned as is, with no save call in this service.
                var result = await _UnitOfWork.VehicleRepository.DeleteVehicleAsync(vehicle);

                return result;
            }
            catch (Exception e)
            {
                 Debug.WriteLine(e);
                throw;
            }
        }

        public async Task<int> DeleteAllVehiclesAsync()
        {
            // Like the other delete paths here, relies on the repository for any commit.
            return await _UnitOfWork.VehicleRepository.DeleteAllVehiclesAsync();
        }

        public async Task<int> PurgeVehicleAsync(Guid id)
        {
            return await _UnitOfWork.VehicleRepository.PurgeVehicleAsync(id);
        }

        /// <summary>
        /// Makes the vehicle the primary one; the others stop being it.
        /// </summary>
        public async Task SetPrimaryVehicleAsync(Guid id)
        {
            // The save that follows commits the primary-flag changes made by the repository.
            await _UnitOfWork.VehicleRepository.SetPrimaryVehicleAsync(id);
            await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<IEnumerable<Models.RelatedRecord>> GetVehicleRelatedRecordsAsync(System.Guid id)
        {
            try
            {
                // Returns the repository's RelatedRecord sequence for the given vehicle id
                // unchanged.
                var result = await _UnitOfWork.VehicleRepository.GetVehicleRelatedRecordsAsync(id);
                return result;
            }
            catch (Exception e)
            {
                 Debug.WriteLine(e);
                throw;
            }
        }

        public async Task<Vehicle> GetVehicleByIdAsync(Guid id)
        {
            try
            {
                // The repository's result is returned as is, so a vehicle that is not found yields
                // whatever the repository gives back.
                Vehicle result = await _UnitOfWork.VehicleRepository.GetVehicleByIdAsync(id);
                return result;
            }
            catch (Exception e)
            {
                 Debug.WriteLine(e);
                throw;
            }
        }

        public async Task<IEnumerable<Vehicle>> GetVehiclesAsync(ISpecification<Vehicle> specification)
        {
            try
            {
                // The specification is passed through; this overload differs from the bool one
                // only by parameter type.
                var result = await _UnitOfWork.VehicleRepository.GetVehiclesAsync(specification);
                return result;
            }
            catch (Exception e)
            {
                 Debug.WriteLine(e);
                throw;
            }
        }

        public async Task<IEnumerable<VehicleImage>> GetVehicleImagesAsync(Guid vehicleId, bool isDeleted = false)
        {
            try
            {
                // With the default, callers that omit isDeleted pass false to the repository.
                var result = await _UnitOfWork.VehicleRepository.GetVehicleImagesAsync(vehicleId, isDeleted);
                return result;
            }
            catch (Exception e)
            {
                 Debug.WriteLine(e);
                throw;
            }
        }

        public async Task<IEnumerable<int>> GetMediaYearsAsync(System.Guid vehicleId, MediaFileType mediaType)
        {
            try
            {
                // Years come straight from the repository for the given vehicle and media type.
                var media = await _UnitOfWork.VehicleRepository.GetMediaYearsAsync(vehicleId, mediaType);
                return media;
            }
            catch (Exception e)
            {
                 Debug.WriteLine(e);
                throw;
            }
        }

        public async Task<IEnumerable<Media>> GetVehicleMediaAsync(ISpecification<Media> specification)
        {
            // No try/catch here, so repository exceptions propagate without debug output.
            var medias = await _UnitOfWork.VehicleRepository.GetVehicleMediaAsync(specification);

            return medias;
        }
        #endregion

        #region private properties

        /// <summary>
        /// Assigned once in the constructor and read by every method.
        /// </summary>
        public IRepositoryUnitOfWork _UnitOfWork;
        private IVehicleCloudKit _VehicleCloudKit;
        private IMediaCloudKit _MediaCloudKit;

        #endregion
    }
}
