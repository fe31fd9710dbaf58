using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Jalvelix.DatabaseHandlers;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.Handlers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services.Dtos;

namespace Jalvelix.Services
{
    public partial class MediaService : IMediaService
    {
        public IRepositoryUnitOfWork _UnitOfWork;
        IMediaCloudKit _MediaCloudKit;
        IVehicleCloudKit _VehicleCloudKit;

        public MediaService(IRepositoryUnitOfWork unitOfWork)
        {
            this._UnitOfWork = unitOfWork;
            this._MediaCloudKit = new MediaCloudKit();
            this._VehicleCloudKit = new VehicleCloudKit();
        }

        public async Task<int> AddMediaAsync(MediaItem media, VehicleItem vehicle)
        {
            Media newMedia = new Media()
            {
                Id = media.Id,
                MediaTradeTransactionsId = null,
                VehiclesId = vehicle.Id,
                Name = media.FileName,
                VehicleKMFuelsId = null,
                Type = (int)media.MediaType,
                VehicleUpdate = false
            };

            var recs = await _UnitOfWork.MediaRepository.InsertAsync(newMedia);
            if (recs == -1)
                return recs;

            return recs;
        }

        public async Task<int> AddMediaToVehiclesAsync(List<MediaItem> medias, VehicleItem vehicle)
        {
            foreach (var item in medias)
            {
                Media newMedia = new Media()
                {
                    Id = item.Id,
                    MediaTradeTransactionsId = null,
                    VehiclesId = vehicle.Id,
                    Name = item.FileName,
                    VehicleKMFuelsId = null,
                    Type = (int)item.MediaType,
                    VehicleUpdate = false
                };

                var recs = await _UnitOfWork.MediaRepository.InsertAsync(newMedia);
                if (recs == -1)
                    return recs;
            }

            return 1;
        }

        public async Task<int> DeleteMediaAsync(Guid id)
        {
            var recs = await _UnitOfWork.MediaRepository.DeleteAsync(id);
            if (recs <= -1)
                return recs;

            await _VehicleCloudKit.DeleteMediaFileAsync(id);

            return recs;
        }
        
        public async Task<Media> GetMediaAsync(Guid id)
        {
            return await _UnitOfWork.MediaRepository.GetAsync(id);
        }

        public async Task<Media> GetThumbnailByVehicleIdAsync(Guid id)
        {
            var d = await this.FindAsync(new MediabyThumbnailVehicleSearch(id, (int)MediaFileType.IMAGE));
            return d.FirstOrDefault();
        }
        
        public async Task<IEnumerable<Media>> GetAllMediasAsync()
        {
            return await _UnitOfWork.MediaRepository.GetAllAsync();
        }

        public async Task<int> UpdateMediaAsync(MediaItem media, bool isFullUpdate)
        {
            Media updateMedia = new Media()
            {
                Id = media.Id,
                MediaTradeTransactionsId = null,
                Name = media.FileName,
                VehicleKMFuelsId = null,
                Type = (int)media.MediaType,
                VehicleUpdate = false
            };

            var recs = await _UnitOfWork.MediaRepository.UpdateAsync(updateMedia);
            if (recs == -1)
                return recs;

            // Update process for full update, false for frontpage Carousell
            if (isFullUpdate)
            {
                Preference pref = await _UnitOfWork.PreferenceRepository.GetAsync((int)PreferenceType.MEDIA_Thumbnail);
                // Thumbnail remove
                if (pref != null && media.Id.ToString() == pref.KeyValue)
                    return await _UnitOfWork.PreferenceRepository.DeactiveAsync(pref.Id);

                // Thumbnail make
                if (pref == null && (int)media.MediaType == (int)MediaFileType.IMAGE && media.IsThumbnailSelected == true)
                    return await _UnitOfWork.PreferenceRepository.UpdatePreferenceByType((int)ModelActionType.ADD, media.Id.ToString(), (int)PreferenceType.MEDIA_Thumbnail);

                // Thumbnail update from one to Another
                if (pref != null && media.Id.ToString() != pref.KeyValue && media.IsThumbnailSelected == true && (int)media.MediaType == (int)MediaFileType.IMAGE)
                    return await _UnitOfWork.PreferenceRepository.UpdatePreferenceByType((int)ModelActionType.EDIT, media.Id.ToString(), (int)PreferenceType.MEDIA_Thumbnail);
            }

            return recs;
        }

        public async Task<int> RenameVehicleFilesFolderAsync(List<Media> medias, string folderName, int transactionType)
        {
            return 1;
        }

        #region FILTERS

        public async Task<IEnumerable<Media>> GetMediaByIdsAsync(List<Guid> ids)
        {
            return await _UnitOfWork.MediaRepository.
                                GetMediaByVehicleIdAsync(new MediaSpecification(ids));
        }

        public async Task<IEnumerable<Media>> GetMediaByFileTypeAsync(MediaFileType mediaType)
        {
            return await _UnitOfWork.MediaRepository
                        .GetMediaByFileTypeAsync(new MediabyFileTypeSearch(mediaType));
        }

        public async Task<IEnumerable<int>> GetMediaIdsByFileTypeAsync(MediaFileType mediaType)
        {
            var specification = new MediabyFileTypeSearch(mediaType);
            return await _UnitOfWork.MediaRepository.GetMediaIdsByFileTypeAsync(specification);
        }

        public async Task<IEnumerable<Media>> FrontpageCarousellMediaAsync(Guid id)
        {
            return await _UnitOfWork.MediaRepository
                        .FindAsync(new MediaUpdateSearch(id));
        }

        #endregion
    }
}
