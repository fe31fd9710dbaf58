/*
 * Extends the generic ICloudKitSync contract, binding it to MediaItem and the EF Media entity. It
 * adds saving, updating and purging of media records, plus a transmission cycle: fetch the items
 * to send, prepare photos, then mark them as sent.
 */
using Jalvelix.EF.Models;
using Jalvelix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System;

namespace Jalvelix.IContracts
{
    public interface IMediaCloudKit : ICloudKitSync<MediaItem, Jalvelix.EF.Models.Media>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task UpdateMediaAsync(MediaItem media);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveMedia(MediaItem media);

        /// <summary>
        /// The optional parentId defaults to null, so the batch can be saved with or without a
        /// parent id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveMedias(IEnumerable<MediaItem> medias, Guid? parentId = null);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<MediaItem>> GetMediaRecords();

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task PurgeRecord(Guid id);

        /// <summary>
        /// This returns void rather than a Task, so callers cannot await its completion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SaveMediaBackgroundTask(List<MediaItem> items);

        Task<List<MediaItem>> GetForTransmission();

        /// <summary>
        /// This is synchronous and takes the list itself; it returns nothing, so any effect lands
        /// on the items passed in.
        /// </summary>
        void GetPhotosForTransmission(List<MediaItem> items);

        Task UpdateTransmittedStatus(List<MediaItem> items);

        /// <summary>
        /// This returns EF entities rather than MediaItem, unlike GetMediaRecords.
        /// </summary>
        Task<List<Jalvelix.EF.Models.Media>> GetData();
    }
}
