/*
 * Maps MediaItem objects onto Media records and hands them to the media repository of the injected
 * unit of work for inserts, updates, deletes and queries. Deleting also purges the matching cloud
 * record when a media cloud kit is available. A full update keeps the single thumbnail preference
 * in step with the item's thumbnail flag. The unit of work is the only shared state: every
 * repository and cloud kit used here comes from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Specification.Business;
using Xamarin.Forms;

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
            // Cloud kits are fetched once here, and the media kit may be null, which
            // DeleteMediaAsync checks before purging.
            this._MediaCloudKit = _UnitOfWork.GetCloudKit<IMediaCloudKit>();
            this._VehicleCloudKit = _UnitOfWork.GetCloudKit<IVehicleCloudKit>();
        }

        /// <summary>
        /// The record's Name is filled from FileName, and VehicleId comes from the vehicle
        /// argument, not from the item. The repository's insert result, including -1, is returned
        /// unchanged.
        /// </summary>
        public async Task<int> AddMediaAsync(MediaItem media, VehicleItem vehicle)
        {
            Media newMedia = new Media()
            {
                Id = media.Id,
                VehicleId = vehicle.Id,
                Name = media.FileName,
                MediaFileType = (int)media.MediaType,
                FileName = media.FileName,
                Extension = media.Extension,
                Description = media.Description,
                DateTaken = media.DateTaken,
                Sequence = media.Sequence
            };

            var recs = await _UnitOfWork.MediaRepository.InsertAsync(newMedia);
            if (recs == -1)
                return recs;

            return recs;
        }

        /// <summary>
        /// Items are inserted one at a time. The first -1 result stops the loop and is returned,
        /// while earlier inserts stay in place. An empty list inserts nothing and returns 1, and
        /// success also returns 1 rather than a count.
        /// </summary>
        public async Task<int> AddMediaAsync(List<MediaItem> medias, VehicleItem vehicle)
        {
            foreach (var item in medias)
            {
                Media newMedia = new Media()
                {
                    Id = item.Id,
                    VehicleId = vehicle.Id,
                    Name = item.FileName,
                    MediaFileType = (int)item.MediaType,
                    FileName = item.FileName,
                    Extension = item.Extension,
                    Description = item.Description,
                    DateTaken = item.DateTaken,
                    Sequence = item.Sequence
                };

                var recs = await _UnitOfWork.MediaRepository.InsertAsync(newMedia);
                if (recs == -1)
                    return recs;
            }

            return 1;
        }

        /// <summary>
        /// The local delete runs first. Any result of -1 or lower returns before the cloud purge,
        /// so a cloud record is only purged after a local delete that did not fail.
        /// </summary>
        public async Task<int> DeleteMediaAsync(Guid id)
        {
            var recs = await _UnitOfWork.MediaRepository.DeleteMediaAsync(id);
            if (recs <= -1)
                return recs;

            if (_MediaCloudKit != null)
                await _MediaCloudKit.PurgeRecord(id);

            return recs;
        }
        
        public async Task<Media> GetMediaAsync(Guid id)
        {
            return await _UnitOfWork.MediaRepository.GetAsync(id);
        }

        /// <summary>
        /// Runs a specification search for image media of the vehicle and yields the first match,
        /// or null when none is found.
        /// </summary>
        public async Task<Media> GetThumbnailByVehicleIdAsync(Guid id)
        {
            var d = await this.FindAsync(new MediabyThumbnailVehicleSearch(id, (int)MediaFileType.Image));
            return d.FirstOrDefault();
        }
        
        public async Task<IEnumerable<Media>> GetAllMediasAsync()
        {
            return await _UnitOfWork.MediaRepository.GetAllAsync();
        }

        /// <summary>
        /// Unlike the add methods, Name and VehicleId come from the item itself, and more fields
        /// are copied. An update result of -1 returns before any preference work.
        /// </summary>
        public async Task<int> UpdateMediaAsync(MediaItem media, bool isFullUpdate)
        {
            Media updateMedia = new Media()
            {
                Id = media.Id,
                VehicleId = media.VehicleId,
                Name = media.Name,
                MediaFileType = (int)media.MediaType,
                FileName = media.FileName,
                Extension = media.Extension,
                Description = media.Description,
                DateTaken = media.DateTaken,
                Duration = media.Duration,
                VideoFileName = media.VideoFileName,
                IsPinned = media.IsPinned,
                IsTagged = media.IsTagged,
                NeedsRefresh = media.NeedsRefresh,
                Sequence = media.Sequence
            };

            var recs = await _UnitOfWork.MediaRepository.UpdateAsync(updateMedia);
            if (recs == -1)
                return recs;

            // Update process for full update, false for frontpage Carousell
            if (isFullUpdate)
            {
                // The thumbnail preference stores the chosen media id as a string in KeyValue. If
                // it points at this item and the flag is anything other than true, it is
                // deactivated. If there is no preference, and the item is an image flagged true,
                // one is added. If it points at another item and this flagged image replaces it,
                // it is edited. For example, KeyValue A with image B flagged gives an EDIT to B.
                // Any preference call's result replaces recs as the return value.
                Preference pref = await _UnitOfWork.PreferenceRepository.GetPreferenceByTypeAsync((int)PreferenceType.MEDIA_Thumbnail);
                // Thumbnail remove
                if (pref != null && media.Id.ToString() == pref.KeyValue && media.IsThumbnailSelected != true)
                    return await _UnitOfWork.PreferenceRepository.DeactiveAsync(pref.Id);

                // Thumbnail make
                if (pref == null && (int)media.MediaType == (int)MediaFileType.Image && media.IsThumbnailSelected == true)
                    return await _UnitOfWork.PreferenceRepository.UpdatePreferenceByType((int)ModelActionType.ADD, media.Id.ToString(), (int)PreferenceType.MEDIA_Thumbnail);

                // Thumbnail update from one to Another
                if (pref != null && media.Id.ToString() != pref.KeyValue && media.IsThumbnailSelected == true && (int)media.MediaType == (int)MediaFileType.Image)
                    return await _UnitOfWork.PreferenceRepository.UpdatePreferenceByType((int)ModelActionType.EDIT, media.Id.ToString(), (int)PreferenceType.MEDIA_Thumbnail);
            }

            return recs;
        }

        public async Task<int> RenameVehicleFilesFolderAsync(List<Media> medias, string folderName, int transactionType)
        {
            return 1;
        }

        #region FILTERS

        public async Task<IEnumerable<Media>> GetMediaAsync(List<Guid> ids)
        {
            return await _UnitOfWork.MediaRepository.
                                GetMediaAsync(ids);
        }

        /// <summary>
        /// Returns the media records of the given file type, as filtered by the repository.
        /// </summary>
        public async Task<IEnumerable<Media>> GetMediaAsync(MediaFileType mediaType)
        {
            return await _UnitOfWork.MediaRepository
                        .GetMediaAsync(mediaType);
        }

        /// <summary>
        /// Returns the years the repository reports for media of the given type.
        /// </summary>
        public async Task<IEnumerable<int>> GetMediaYearsAsync(MediaFileType mediaType)
        {
            return await _UnitOfWork.MediaRepository.GetMediaYearsAsync(mediaType);
        }

        /// <summary>
        /// Supplies the pinned media the repository returns for the given id.
        /// </summary>
        public async Task<IEnumerable<Media>> FrontpageCarousellMediaAsync(Guid id)
        {
            return await _UnitOfWork.MediaRepository
                        .GetPinnedMediaAsync(id);
        }

        #endregion
    }
}
