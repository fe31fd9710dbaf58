/*
 * Reads and writes the Media table through the EF Core context the base class holds. Lists come
 * back ordered by Sequence, so that field decides the order the media show in. AddMediaAsync,
 * UpdateMedia and UpdateMediaSequenceAsync only mark changes in the context and leave saving to
 * the caller, such as MediaService through its unit of work; InsertAsync, UpdateAsync,
 * AddOrUpdateMediaAsync, ResetNeedsRefreshAsync and DeleteMediaAsync for a list of ids save before
 * they return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Microsoft.EntityFrameworkCore;

namespace Jalvelix.Repositories
{
    public class MediaRepository : EntityRepositoryBase<Media, DatabaseContext>, IMediaRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MediaRepository(DatabaseContext context) : base(context)
        {
        }

        #region Reads

        /// <summary>
        /// Null where no media has the id; the methods below that call this check for it.
        /// </summary>
        public async Task<Media> GetAsync(Guid id)
        {
            return await _Context.Medias.FirstOrDefaultAsync(m => m.Id == id);
        }

        public async Task<IEnumerable<Media>> GetAllAsync()
        {
            return await _Context.Medias.OrderBy(m => m.Sequence).ToListAsync();
        }

        /// <summary>
        /// The first media that is pinned.
        /// </summary>
        public async Task<Media> GetPinnedMediaAsync()
        {
            return await _Context.Medias.Where(m => m.IsPinned).OrderBy(m => m.Sequence).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The pinned media of the vehicle.
        /// </summary>
        public async Task<IEnumerable<Media>> GetPinnedMediaAsync(Guid id)
        {
            return await _Context.Medias.Where(m => m.VehicleId == id && m.IsPinned).OrderBy(m => m.Sequence).ToListAsync();
        }

        public async Task<IEnumerable<Media>> GetMediaAsync(List<Guid> ids)
        {
            // An empty list of ids gives an empty result.
            return await _Context.Medias.Where(m => ids.Contains(m.Id)).OrderBy(m => m.Sequence).ToListAsync();
        }

        public async Task<IEnumerable<Media>> GetMediaAsync(MediaFileType mediaType)
        {
            // The column holds the enum's number, so the filter compares it against the cast
            // value.
            return await _Context.Medias.Where(m => m.MediaFileType == (int)mediaType).OrderBy(m => m.Sequence).ToListAsync();
        }

        public async Task<IEnumerable<Media>> GetMediaAsync(ISpecification<Media> specification)
        {
            // Media with the same Sequence come in the order they were taken, earliest first.
            return await _Context.Medias.Where(specification.Predicate()).OrderBy(m => m.Sequence).ThenBy(m => m.DateTaken).ToListAsync();
        }

        public async Task<Media> GetMediaByFileNameAsync(string fileName)
        {
            return await _Context.Medias.FirstOrDefaultAsync(m => m.FileName == fileName);
        }

        /// <summary>
        /// The years in which media of the type were taken, the latest first.
        /// </summary>
        public async Task<IEnumerable<int>> GetMediaYearsAsync(MediaFileType mediaType)
        {
            // Distinct comes before the ordering, so each year is listed once: three photos taken
            // in two years give two entries.
            return await _Context.Medias
                .Where(m => m.MediaFileType == (int)mediaType)
                .Select(m => m.DateTaken.Year)
                .Distinct()
                .OrderByDescending(y => y)
                .ToListAsync();
        }

        /// <summary>
        /// The media of those ids, to hand to iCloud.
        /// </summary>
        public async Task<List<MediaItem>> GetMediaUploadCandidatesAsync(IEnumerable<Guid> mediaIds)
        {
            // The ids are put in a list once, as GetMediaAsync takes a list.
            var ids = mediaIds.ToList();
            return (await GetMediaAsync(ids)).Select(m => new MediaItem(m)).ToList();
        }

        #endregion

        #region Writes

        public async Task AddMediaAsync(Media media)
        {
            // An Id that is already set is kept, so media that come from iCloud keep their ids; an
            // empty one gets a new key before the context tracks it.
            if (media.Id == Guid.Empty)
                media.Id = Guid.NewGuid();

            media.LastUpdatedDate = DateTime.UtcNow;
            // AddAsync only starts tracking the media; nothing is written until a save.
            await _Context.Medias.AddAsync(media);
        }

        public async Task AddMediaAsync(List<Media> media)
        {
            // Each item goes through the single add, so each gets its Id and time stamp; no save
            // here.
            foreach (var item in media)
                await AddMediaAsync(item);
        }

        /// <summary>
        /// Adds the media and saves it; the rows written.
        /// </summary>
        public async Task<int> InsertAsync(Media media)
        {
            await AddMediaAsync(media);
            return await _Context.SaveChangesAsync();
        }

        public Task UpdateMedia(Media media)
        {
            media.LastUpdatedDate = DateTime.UtcNow;
            // Local searches only the entities the context already tracks, without a query.
            var tracked = _Context.Medias.Local.FirstOrDefault(m => m.Id == media.Id);

            // Untracked media are attached with Update, which marks every property modified. Where
            // another instance with the same key is tracked, its values are copied onto it, as
            // attaching a second instance with that key would fail in EF Core. The same instance
            // needs nothing, as change detection picks up its edits.
            if (tracked == null)
                _Context.Medias.Update(media);
            else if (!ReferenceEquals(tracked, media))
                _Context.Entry(tracked).CurrentValues.SetValues(media);

            // The work is done synchronously; the completed task lets callers await it like the
            // others.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Updates the media and saves it; the rows written.
        /// </summary>
        public async Task<int> UpdateAsync(Media media)
        {
            await UpdateMedia(media);
            return await _Context.SaveChangesAsync();
        }

        /// <summary>
        /// Adds the media that are new and updates the others, by Id (as iCloud hands them over).
        /// </summary>
        public async Task<List<MediaItem>> AddOrUpdateMediaAsync(IEnumerable<MediaItem> medias)
        {
            var items = medias.ToList();
            foreach (var item in items)
            {
                // This asks the database, not only the tracked media, with one query for each
                // item: ten items make ten queries and then one save.
                if (await _Context.Medias.AnyAsync(m => m.Id == item.Id))
                    await UpdateMedia(item.Media);
                else
                    await AddMediaAsync(item.Media);
            }

            // One save writes the whole batch.
            await _Context.SaveChangesAsync();

            // The same items that came in are returned.
            return items;
        }

        /// <summary>
        /// Gives each media its place in the list as its sequence.
        /// </summary>
        public async Task UpdateMediaSequenceAsync(IEnumerable<MediaItem> media)
        {
            // Numbers start at 0 and follow the list's order: three items get 0, 1 and 2.
            var sequence = 0;
            foreach (var item in media)
            {
                var stored = await GetAsync(item.Id);
                // Only media found in the database change there, but each item still uses up a
                // number: with the second of three missing, the stored ones get 0 and 2.
                if (stored != null)
                    stored.Sequence = sequence;
                // Nothing is saved here; MediaService saves after this call.
                item.Sequence = sequence++;
            }
        }

        public async Task<int> ResetNeedsRefreshAsync(Guid id)
        {
            var media = await GetAsync(id);
            // No media with that id: nothing is saved and 0 is returned.
            if (media == null)
                return 0;

            media.NeedsRefresh = false;
            return await _Context.SaveChangesAsync();
        }

        /// <summary>
        /// Takes the media out of the database; the rows written.
        /// </summary>
        public async Task<int> DeleteMediaAsync(Guid id)
        {
            var media = await GetAsync(id);
            if (media == null)
                return 0;

            return await DeleteAsync(media);
        }

        public async Task<int> DeleteMediaAsync(List<Guid> ids)
        {
            // The matching rows are loaded and then removed; where none match, the save writes 0
            // rows.
            _Context.Medias.RemoveRange(await _Context.Medias.Where(m => ids.Contains(m.Id)).ToListAsync());
            return await _Context.SaveChangesAsync();
        }

        #endregion
    }
}
