/*
 * Media lookups and reordering that hand each call to the MediaRepository of the unit of work and
 * return what it returns. Only the reordering adds a save of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;

namespace Jalvelix.Services
{
    public partial class MediaService
    {
        /// <summary>
        /// The media that the specification asks for.
        /// </summary>
        public async Task<IEnumerable<Media>> FindAsync(ISpecification<Media> specification)
        {
            return await _UnitOfWork.MediaRepository.GetMediaAsync(specification);
        }

        /// <summary>
        /// Gives the same result as FindAsync.
        /// </summary>
        public async Task<IEnumerable<Media>> GetMediaAsync(ISpecification<Media> specification)
        {
            return await FindAsync(specification);
        }

        /// <summary>
        /// Looks across all vehicles; of the pinned media, the one with the lowest Sequence comes
        /// back, or null.
        /// </summary>
        public async Task<Media> GetPinnedMediaAsync()
        {
            return await _UnitOfWork.MediaRepository.GetPinnedMediaAsync();
        }

        public async Task<IEnumerable<Media>> GetPinnedMediaAsync(Guid id)
        {
            return await _UnitOfWork.MediaRepository.GetPinnedMediaAsync(id);
        }

        public async Task<Media> GetMediaByFileNameAsync(string fileName)
        {
            return await _UnitOfWork.MediaRepository.GetMediaByFileNameAsync(fileName);
        }

        /// <summary>
        /// The rows written, or 0 where no media has the id.
        /// </summary>
        public async Task<int> ResetNeedsRefreshAsync(Guid id)
        {
            return await _UnitOfWork.MediaRepository.ResetNeedsRefreshAsync(id);
        }

        /// <summary>
        /// Keeps the media in the order given.
        /// </summary>
        public async Task<int> UpdateMediaSequenceAsync(IEnumerable<MediaItem> media)
        {
            // The repository only sets Sequence on the media the context tracks; without the save
            // that follows, the new order is not stored.
            await _UnitOfWork.MediaRepository.UpdateMediaSequenceAsync(media);
            // The rows the save wrote.
            return await _UnitOfWork.SaveChangesAsync();
        }
    }
}
