/*
 * Supplies media from the database as MediaItem view models wrapped around EF Media entities, and
 * passes media changes back. Each method opens a fresh EFRepositoryUnitOfWork, calls a
 * MediaService built on it and disposes it on exit, so each query turns its results into MediaItem
 * objects inside that block. Lookups select rows by id list, by specification, by media type, by
 * file name or by pinned status. Writes forward MediaItem and VehicleItem objects to the service
 * unchanged.
 */
using System;
using System.Collections.Generic;
using Jalvelix.Models;
using System.Linq;
using Jalvelix.Specification.Business;
using Jalvelix.IContracts;
using Jalvelix.EF.Models;
using System.Threading.Tasks;
using Jalvelix.Enums;
using Jalvelix.Services;

namespace Jalvelix.Agents
{
    public class MediaAgent : AgentBase, IMediaAgent
    {
        /// <summary>
        /// What the media belong to: the vehicles.
        /// </summary>
        public ViewType ParentObjectType => ViewType.Vehicle;

        public async Task<IEnumerable<MediaItem>> GetMediaAsync(List<Guid> ids)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                // The ids become a specification, so the id lookup goes through the same
                // GetMediaAsync service path as the other filters; each returned entity is then
                // wrapped in a new MediaItem.
                MediaByIdsSpecification Spec = new MediaByIdsSpecification(ids);
                var media = await new MediaService(context).GetMediaAsync(Spec);

                var result = new List<MediaItem>();
                foreach (var m in media)
                {
                    var item = new MediaItem(m);

                    result.Add(item);
                }
                return result;
            }
        }
        public async Task<IEnumerable<MediaItem>> GetMediaAsync(ISpecification<Media> specification)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                var medias = await new MediaService(context).GetMediaAsync(specification);

                // ToList forces the projection while the unit of work is still open; a lazy Select
                // returned past the using block would be enumerated after the context is disposed.
                return medias.Select(m => new MediaItem(m)).ToList();
            }
        }
        public async Task<List<MediaItem>> GetMediaAsync(Jalvelix.Enums.MediaFileType mediaType)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                // The specification takes the integer value of the enum rather than the enum
                // itself.
                MediaByVehicleIdAndTypeSpecification Spec = new MediaByVehicleIdAndTypeSpecification((int)mediaType);
                var media = await new MediaService(context).GetMediaAsync(Spec);

                var result = new List<MediaItem>();
                foreach (var m in media)
                {
                    var item = new MediaItem(m);

                    result.Add(item);
                }
                return result;
            }
        }

        public async Task<IEnumerable<int>> GetMediaYearsAsync(Jalvelix.Enums.MediaFileType mediaType)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                // The entities are loaded into a list and sorted newest DateTaken first, so the
                // year projection below runs over memory and not over the disposed context.
                List<Jalvelix.EF.Models.Media> media = (await new MediaService(context).GetMediaAsync(
                                                                                                    mediaType)).ToList().OrderByDescending(m => m.DateTaken).ToList();

                // Each entity yields its year and Distinct drops repeats; for example, dates in
                // 2021, 2021 and 2019 give 2021, 2019.
                return media.Select(m => m.DateTaken.Year).Distinct();
            }
        }

        public async Task<int> DeleteMediaAsync(Guid id)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                int result = await new MediaService(context).DeleteMediaAsync(id);

                return result;
            }
        }

        public async Task<MediaItem> GetSingleMediaAsync(Guid id)
        {
            // Reuses the id-list lookup with a one-element list; FirstOrDefault yields null when
            // no row matches that id.
            return (await GetMediaAsync(new List<Guid> { id })).FirstOrDefault();
        }

        public async Task<MediaItem> GetPinnedMediaAsync()
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                var media = await new MediaService(context).GetPinnedMediaAsync();
                // A null from the service, meaning no pinned item, is passed on as null rather
                // than wrapped.
                return media == null ? null : new MediaItem(media);
            }
        }

        public async Task<IEnumerable<MediaItem>> GetPinnedMediaAsync(Guid id)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                // ToList materializes the wrapped items before the unit of work is disposed.
                return (await new MediaService(context).GetPinnedMediaAsync(id)).Select(m => new MediaItem(m)).ToList();
            }
        }

        public async Task<MediaItem> GetMediaByFileNameAsync(string fileName)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                var media = await new MediaService(context).GetMediaByFileNameAsync(fileName);
                return media == null ? null : new MediaItem(media);
            }
        }

        public async Task<int> UpdateMediaAsync(MediaItem media, bool isFullUpdate)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                return await new MediaService(context).UpdateMediaAsync(media, isFullUpdate);
            }
        }

        public async Task<int> AddMediaAsync(MediaItem media, VehicleItem vehicle)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                return await new MediaService(context).AddMediaAsync(media, vehicle);
            }
        }

        public async Task<int> AddMediaAsync(List<MediaItem> medias, VehicleItem vehicle)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                // The list overload hands the whole batch to the service in one call on one unit
                // of work, rather than looping over the single-item overload.
                return await new MediaService(context).AddMediaAsync(medias, vehicle);
            }
        }

        public async Task<int> ResetNeedsRefreshAsync(Guid id)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                return await new MediaService(context).ResetNeedsRefreshAsync(id);
            }
        }

        public async Task<int> UpdateMediaSequenceAsync(IEnumerable<MediaItem> media)
        {
            using (var context = new UoW.EFRepositoryUnitOfWork())
            {
                return await new MediaService(context).UpdateMediaSequenceAsync(media);
            }
        }

    }
}
