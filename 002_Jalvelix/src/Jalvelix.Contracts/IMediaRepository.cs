/*
 * Declares the data-access contract for media, working mostly on EF Media entities. Two members,
 * AddOrUpdateMediaAsync and GetMediaUploadCandidatesAsync, hand back MediaItem lists, so
 * conversion also happens at this layer. Alongside the domain-specific queries and writes, it has
 * a generic-looking group of InsertAsync, GetAsync, GetAllAsync and UpdateAsync. Every member is
 * marked NoInlining.
 */
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.Models;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System;

namespace Jalvelix.IContracts
{
    public interface IMediaRepository
    {
        /// <summary>
        /// This returns a plain Task, while the agent and service versions return Task&lt;int&gt;,
        /// so a count or status must come from elsewhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task UpdateMediaSequenceAsync(IEnumerable<MediaItem> media);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Media> GetPinnedMediaAsync();

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Media>> GetPinnedMediaAsync(Guid id);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Media>> GetMediaAsync(List<Guid> ids);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Media>> GetMediaAsync(MediaFileType mediaType);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Media>> GetMediaAsync(ISpecification<Media> specification);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task AddMediaAsync(Media media);

        /// <summary>
        /// This returns a Task even though the name lacks the Async suffix, so it should be
        /// awaited.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task UpdateMedia(Media media);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteMediaAsync(Guid id);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task AddMediaAsync(List<Media> media);

        /// <summary>
        /// This takes MediaItem objects and returns MediaItem objects, unlike most repository
        /// members, which take entities.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<MediaItem>> AddOrUpdateMediaAsync(IEnumerable<MediaItem> medias);

        /// <summary>
        /// This is the batch delete by ids; the single-id overload is at 179.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteMediaAsync(List<Guid> ids);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Media> GetMediaByFileNameAsync(string fileName);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> ResetNeedsRefreshAsync(Guid id);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<int>> GetMediaYearsAsync(MediaFileType mediaType);

        /// <summary>
        /// This narrows the given ids down to MediaItem objects. The name says they are upload
        /// candidates; the selection rule is left to the implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<MediaItem>> GetMediaUploadCandidatesAsync(IEnumerable<Guid> mediaIds);

        /// <summary>
        /// Unlike AddMediaAsync, which returns a plain Task, this insert reports an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> InsertAsync(Media media);

        /// <summary>
        /// This is a direct single-entity lookup by id, separate from the filtered GetMediaAsync
        /// overloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Media> GetAsync(Guid id);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Media>> GetAllAsync();

        /// <summary>
        /// This is another update path beside UpdateMedia; this one returns an int result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateAsync(Media media);
    }
}
