using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix;
using Jalvelix.IContracts;
using Jalvelix.Repository;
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
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VehicleService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }
        #endregion

        #region management
        public async Task<int> CreateVehicleAsync(Vehicle vehicle)
        {
            try
            {
                 int result = await _UnitOfWork.VehicleRepository().InsertAsync(vehicle);

                return result;
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        public async Task<int> CreateVehicleAndMediaAsync(VehicleItem vehicle, IEnumerable<MediaItem> media)
        {
            try
            {
                var medias = new List<Media>();

                var result = await CreateVehicleAsync(vehicle.Vehicle);
                if (result == 0)
                {
                    return 0;
                }
                else
                {
                    foreach (var item in media)
                    {
                        medias.Add(item.Media);
                    }
                }

                await _UnitOfWork.MediaRepository().InsertRangeAsync(medias);

                await _UnitOfWork.VehicleRepository().SaveChangesAsync();

                 _UnitOfWork.VehicleRepository().Reload(vehicle.Vehicle);

                return result;
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }


        public async Task<int> UpdateVehicleAsync(Vehicle vehicle)
        {
            try
            {
                var result = await _UnitOfWork.VehicleRepository().UpdateAsync(vehicle);
                return result;

            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        public async Task UpdateVehicleMediaPreference()
        {
            var vehicles = await _UnitOfWork.VehicleRepository().FindAllAsync(x => x.deletedAt == null);
            var items = new List<VehiclePreference>();

            foreach (var vehicle in vehicles)
            {
                var item = new VehiclePreference
                {
                    vehicleId = vehicle.vehicleId,
                    vehicle = vehicle,
                    userId = StaticDataHandler.UserCredential.UserProfile.userId.ToString(),
                };

                items.Add(item);
            }

            await _UnitOfWork.VehiclePreferenceRepository().InsertRangeAsync(items);
        }

        public async Task<int> UploadVehicleImagesAsync(System.Guid vehicleId,System.Guid vehicleCoverPhotoId)
        {
            try
            {
                var vehiclImage = new VehicleImage()
                {
                    vehicleId = vehicleId,
                    imageId = vehicleCoverPhotoId,
                    isSelected = true,
                    
                };

                
                await CreateVehicleImageAsync(vehiclImage);

                var veh = await _UnitOfWork.VehicleRepository().GetByIdAsync(vehicleId);
                veh.coverImageId = vehicleCoverPhotoId;
                var result = await UpdateVehicleAsync(veh);

                return result;

            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        private async Task CreateVehicleImageAsync(VehicleImage vehiclImage)
        {

            var vehicImages = await GetVehicleImagesByVehicleIdAsync(vehiclImage.vehicleId, false);

            int isSelected = vehicImages.Count(x => x.isSelected);

            if (isSelected > 0)
            {

                var oldImage = vehicImages.First(x => x.isSelected);
                oldImage.isSelected = false;
                await _UnitOfWork.VehicleImageRepository().UpdateAsync(oldImage);



                vehiclImage.isSelected = true;
            }
            else
            {

                vehiclImage.isSelected = true;
            }

            await _UnitOfWork.VehicleImageRepository().InsertAsync(vehiclImage);

        }

        public async Task<int> UpdateVehicleImageAsync(VehicleImage vehicleImage, bool isSelected = false)
        {
            try
            {
                if (isSelected)
                {
                    await SetVehicleImageSelectionAsync(vehicleImage.vehicleId, vehicleImage.vehicleImageId);
                }

                var result = await _UnitOfWork.VehicleImageRepository().UpdateAsync(vehicleImage);
                return result;
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        private async Task SetVehicleImageSelectionAsync(System.Guid vehicleId, System.Guid itemId)
        {
            try
            {
                var vehicleImages = await GetVehicleImagesByVehicleIdAsync(vehicleId);
                int result = 0;

                if (vehicleImages.Count() > 0)
                {
                    var vehicleImage = vehicleImages.First(z => z.isSelected == true);
                    vehicleImage.isSelected = false;
                    result = await _UnitOfWork.VehicleImageRepository().UpdateAsync(vehicleImage);
                }

                var vi = vehicleImages.First(z => z.vehicleImageId == itemId);
                vi.isSelected = true;
                result += await _UnitOfWork.VehicleImageRepository().UpdateAsync(vi);
                if (result == 2)
                {
                    var vehicle = await _UnitOfWork.VehicleRepository().GetByIdAsync(vehicleId);
                    vehicle.coverImageId = vi.imageId;
                    await GenerateVehicleMediaPreferenceAsync(vehicle, 1);
                    Debug.Write("*************" + "Finished");
                }
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        #endregion

        #region public methods
        public async Task<IEnumerable<Vehicle>> GetVehiclesAsync(bool isDeleted)
        {
            try
            {
                var result = await _UnitOfWork.VehicleRepository().GetAllAsync(isDeleted);
                return result;
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        public async Task<int> DeleteVehicleAsync(Guid id)
        {
            try
            {
                var result = await _UnitOfWork.VehicleRepository().DeleteAsync(id);
                if (result == 1)
                {
                    await GenerateVehicleMediaPreferenceAsync(id, StaticDataHandler.TransactionTypeOnDelete);

                }

                return result;
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        public async Task<IEnumerable<Models.RelatedRecord>> GetVehicleRelatedRecordAsync(System.Guid id)
        {
            try
            {
                var result = await _UnitOfWork.VehicleRepository().GetVehicleFilesAsync(id);
                return result;
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        public async Task<Vehicle> GetVehicleByIdAsync(Guid id)
        {
            try
            {
                Vehicle result = await _UnitOfWork.VehicleRepository().GetByIdAsync(id);
                return result;
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        public async Task<IEnumerable<Vehicle>> GetVehiclesBySpecificationAsync(ISpecification<Vehicle> specification)
        {
            try
            {
                var result = await _UnitOfWork.VehicleRepository().FindAsync(specification);
                return result;
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        public async Task<IEnumerable<VehicleImage>> GetVehicleImagesByVehicleIdAsync(Guid vehicleId, bool isDeleted = false)
        {
            try
            {
                var result = await _UnitOfWork.VehicleImageRepository().FindImageAndVehicleIdAsync(vehicleId, isDeleted);
                return result;
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        public async Task<IEnumerable<int>> GetVehicleMediasAsync(System.Guid vehicleId, MediaFileType mediaType)
        {
            try
            {
                var media = await _UnitOfWork.VehicleRepository().GetVehiclesMediaByMediaTYpeAsync(vehicleId, mediaType);
                return media;
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        public async Task<IEnumerable<Media>> GetVehicleImagesAsync(Guid vehicleId, ISpecification<Media> specification)
        {
            var medias = await _UnitOfWork.MediaRepository().FindAsync(specification);

            return medias;
        }
        #endregion

        #region private method

        private async Task GenerateVehicleMediaPreferenceAsync(Vehicle vehicle, int transactionType)
        {
            try
            {
                List<VehiclePreference> newVehiclePrefs = new List<VehiclePreference>();

                int results = await EnsureVehicleExistsOnPreferenceTable
                  ();



                if (transactionType == StaticDataHandler.TransactionTypeOnCreate)
                {


                    var vehiclePref = await _UnitOfWork.VehiclePreferenceRepository().FindSingleWithIncludeAsync(x => x.userId == StaticDataHandler.UserCredential.UserProfile.userId.ToString() && x.vehicleId == vehicle.vehicleId, y => y.vehicle);
                    vehiclePref.vehicle = null;
                    vehiclePref.vehicleId = vehicle.vehicleId;
                    vehiclePref.isVisible = true;

                    var vehiclPref = vehiclePref;

                    newVehiclePrefs.Add(vehiclPref);

                    var vehiclesPrefs = await _UnitOfWork.VehiclePreferenceRepository().FindEnumarableWithIncludeAsync(x => x.userId == StaticDataHandler.UserCredential.UserProfile.userId.ToString() && x.vehicleId != vehicle.vehicleId && x.isVisible == true);
                    foreach (var item in vehiclesPrefs)
                    {
                        var pref = item;
                        pref.isVisible = false;
                        newVehiclePrefs.Add(pref);
                    }

                    
                }
                else
                {
                    var vehiclePref = await _UnitOfWork.VehiclePreferenceRepository().FindSingleWithIncludeAsync(x => x.userId == StaticDataHandler.UserCredential.UserProfile.userId.ToString() && x.vehicleId == vehicle.vehicleId, y => y.vehicle);
                    vehiclePref.vehicle = null;
                    vehiclePref.vehicleId = vehicle.vehicleId;
                    vehiclePref.isVisible = false;

                    var vehiclPref = vehiclePref;

                    newVehiclePrefs.Add(vehiclPref);


                    var filterdPreference = await _UnitOfWork.PreferenceRepository().GetFilterdPreferenceWithOutVehicle(vehicle.vehicleId);
                    if (filterdPreference != null)
                    {
                        await  _UnitOfWork.PreferenceRepository().UpdateAsync(filterdPreference);

                        var vehiclesPrefs = await _UnitOfWork.VehiclePreferenceRepository().FindEnumarableWithIncludeAsync(x => x.userId == StaticDataHandler.UserCredential.UserProfile.userId.ToString() && x.vehicleId == filterdPreference.vehicleId && x.vehicleId != vehicle.vehicleId);
                        foreach (var item in vehiclesPrefs)
                        {
                            var pref = item;
                            pref.isVisible = true;
                            newVehiclePrefs.Add(pref);
                        }
                    }
                    else
                    {
                        var pref = await _UnitOfWork.PreferenceRepository().GetVehicleTablePreferenceWithoutVehicle(vehicle.vehicleId);
                        pref.isVisible = true;
                        await _UnitOfWork.PreferenceRepository().UpdateAsync(pref);
                        var vehiclesPrefs = await _UnitOfWork.VehiclePreferenceRepository().FindEnumarableWithIncludeAsync(x => x.userId == StaticDataHandler.UserCredential.UserProfile.userId.ToString() && x.vehicleId == pref.vehicleId);
                        foreach (var item in vehiclesPrefs)
                        {
                            var pr = item;
                            pr.isVisible = true;
                            newVehiclePrefs.Add(pr);
                        }

                    }

                    

                    
                }

                var isUpdated = await _UnitOfWork.VehiclePreferenceRepository().UpdateRangeAsync(newVehiclePrefs);
            }
            catch (Exception e)
            {
                 _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        private async Task GenerateVehicleMediaPreferenceAsync(Guid id, int transactionType)
        {
            try
            {
                var vehicle = await _UnitOfWork.VehicleRepository().GetByIdAsync(id);

                List<VehiclePreference> newVehiclePrefs = new List<VehiclePreference>();

                int results = await EnsureVehicleExistsOnPreferenceTable();

                if (transactionType == StaticDataHandler.TransactionTypeOnDelete)
                {

                    var vehiclePref = await _UnitOfWork.VehiclePreferenceRepository().FindSingleWithIncludeAsync(x => x.userId == StaticDataHandler.UserCredential.UserProfile.userId.ToString() && x.vehicleId == vehicle.vehicleId, y => y.vehicle);
                    vehiclePref.vehicle = null;
                    vehiclePref.vehicleId = vehicle.vehicleId;
                    vehiclePref.isVisible = false;

                    var vehiclPref = vehiclePref;

                    newVehiclePrefs.Add(vehiclPref);

                    
                    var filterdPreference = await _UnitOfWork.PreferenceRepository().GetFilterdPreferenceWithOutVehicle(vehicle.vehicleId);

                    if (filterdPreference != null)
                    {
                        await  _UnitOfWork.PreferenceRepository().UpdateAsync(filterdPreference);
                        var vehiclesPrefs = await _UnitOfWork.VehiclePreferenceRepository().FindEnumarableWithIncludeAsync(x => x.userId == StaticDataHandler.UserCredential.UserProfile.userId.ToString() && x.vehicleId == filterdPreference.vehicleId && x.vehicleId != vehicle.vehicleId);
                        foreach (var item in vehiclesPrefs)
                        {
                            var pref = item;
                            pref.isVisible = true;
                            newVehiclePrefs.Add(pref);
                        }
                    }
                    else
                    {
                        var pref = await _UnitOfWork.PreferenceRepository().GetVehicleTablePreferenceWithoutVehicle(vehicle.vehicleId);
                        pref.isVisible = true;
                        await  _UnitOfWork.PreferenceRepository().UpdateAsync(pref);
                        var vehiclesPrefs = await _UnitOfWork.VehiclePreferenceRepository().FindEnumarableWithIncludeAsync(x => x.userId == StaticDataHandler.UserCredential.UserProfile.userId.ToString() && x.vehicleId == pref.vehicleId);
                        foreach (var item in vehiclesPrefs)
                        {
                            var pr = item;
                            pr.isVisible = true;
                            newVehiclePrefs.Add(pr);
                        }

                    }


                   
                }
                else
                {
                    var filterdPreference = await _UnitOfWork.PreferenceRepository().GetFilterdPreference(vehicle);

                    if (filterdPreference != null)
                    {
                        var vehiclePref = await _UnitOfWork.VehiclePreferenceRepository().FindSingleWithIncludeAsync(x => x.userId == StaticDataHandler.UserCredential.UserProfile.userId.ToString() && x.vehicleId == vehicle.vehicleId, y => y.vehicle);
                        vehiclePref.vehicle = null;
                        vehiclePref.vehicleId = vehicle.vehicleId;
                        vehiclePref.isVisible = true;

                        var vehiclPref = vehiclePref;

                        newVehiclePrefs.Add(vehiclPref);

                        var vehiclesPrefs = await _UnitOfWork.VehiclePreferenceRepository().FindEnumarableWithIncludeAsync(x => x.userId == StaticDataHandler.UserCredential.UserProfile.userId.ToString() && x.vehicleId != vehicle.vehicleId && x.isVisible == true);
                        foreach (var item in vehiclesPrefs)
                        {
                            var pref = item;
                            pref.isVisible = false;
                            newVehiclePrefs.Add(pref);
                        }


                       
                    }
                }

                var isUpdated = await _UnitOfWork.VehiclePreferenceRepository().UpdateRangeAsync(newVehiclePrefs);
            }
            catch (Exception e)
            {
                _UnitOfWork.LogRepository().CreateLog(e);
                throw;
            }
        }

        private async Task<int> EnsureVehicleExistsOnPreferenceTable()
        {
            var results = 0;

            var vehicle = await _UnitOfWork.VehiclePreferenceRepository().FindSingleWithIncludeAsync(x => x.userId == StaticDataHandler.UserCredential.UserProfile.userId.ToString(), y => y.vehicle);

            if (vehicle == null)
            {
                await UpdateVehicleMediaPreference();
                results = 1;

            }

            return results;
        }

        #endregion

        #region private properties

        public IRepositoryUnitOfWork _UnitOfWork;
        private IVehicleCloudKit _VehicleCloudKit;
        private IMediaCloudKit _MediaCloudKit;

        #endregion
    }
}
