/*
 * Declares the contract for media items and the vehicles they belong to. Callers work with
 * MediaItem objects throughout, while specification queries are written against the EF Media
 * entity, so implementations bridge the two types. The members cover sequencing, pinning, lookup
 * by id, file name or file type, adding one or many, updating, deleting, clearing a refresh flag
 * and listing years.
 */
using Jalvelix.Enums;
using Jalvelix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System;

namespace Jalvelix.IContracts
{
    public interface IMediaAgent
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateMediaSequenceAsync(IEnumerable<MediaItem> media);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<MediaItem> GetPinnedMediaAsync();

        /// <summary>
        /// The parameterless overload yields a single pinned item; this one takes an id and yields
        /// a collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<MediaItem>> GetPinnedMediaAsync(Guid id);

        /// <summary>
        /// The specification targets EF.Models.Media, not MediaItem, so filters are built against
        /// entity properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<MediaItem>> GetMediaAsync(ISpecification<EF.Models.Media> specification);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<MediaItem> GetMediaByFileNameAsync(string fileName);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<MediaItem>> GetMediaAsync(List<Guid> ids);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<MediaItem>> GetMediaAsync(MediaFileType mediaType);

        /// <summary>
        /// The isFullUpdate flag lets the caller choose between two update modes in a single
        /// method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateMediaAsync(MediaItem media, bool isFullUpdate);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> AddMediaAsync(MediaItem media, VehicleItem vehicle);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteMediaAsync(Guid id);

        /// <summary>
        /// This is the batch form of the add at 82. Every item in the list is tied to the same
        /// VehicleItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> AddMediaAsync(List<MediaItem> medias, VehicleItem vehicle);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> ResetNeedsRefreshAsync(Guid id);

        /// <summary>
        /// Unlike the maintenance and mileage year queries, this returns plain ints for a given
        /// media file type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<int>> GetMediaYearsAsync(MediaFileType mediaType);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<MediaItem> GetSingleMediaAsync(Guid id);

        /// <summary>
        /// This property is read-only, and it is the only member here that is not a method.
        /// </summary>
        ViewType ParentObjectType { [MethodImpl(MethodImplOptions.NoInlining)] get; }
    }
}
