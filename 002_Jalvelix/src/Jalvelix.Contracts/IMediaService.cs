/*
 * Declares a media service contract whose members largely mirror IMediaAgent. The difference is
 * that its reads return EF Media entities, while its adds and updates still take MediaItem and
 * VehicleItem. Every member is marked NoInlining.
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
    public interface IMediaService
    {
        /// <summary>
        /// This takes MediaItem objects, even though this service's reads return Media entities.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateMediaSequenceAsync(IEnumerable<MediaItem> media);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Media> GetPinnedMediaAsync();

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Media>> GetPinnedMediaAsync(Guid id);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Media>> GetMediaAsync(ISpecification<Media> specification);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Media>> GetMediaAsync(List<Guid> ids);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Media>> GetMediaAsync(MediaFileType mediaType);

        /// <summary>
        /// This has the same shape as the agent's update: isFullUpdate picks the update mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateMediaAsync(MediaItem media, bool isFullUpdate);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> AddMediaAsync(MediaItem media, VehicleItem vehicle);

        /// <summary>
        /// This is the batch add; every item is linked to the one VehicleItem passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> AddMediaAsync(List<MediaItem> medias, VehicleItem vehicle);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteMediaAsync(Guid id);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Media> GetMediaByFileNameAsync(string fileName);

        /// <summary>
        /// This clears a refresh flag on one media record, identified by id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> ResetNeedsRefreshAsync(Guid id);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<int>> GetMediaYearsAsync(MediaFileType mediaType);
    }
}
