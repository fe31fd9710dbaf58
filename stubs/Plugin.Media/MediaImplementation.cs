// Stand-in for Plugin.Media (not served here): answers as the person does, from what was queued.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    class MediaImplementation : IMedia
    {
        public Task<bool> Initialize() => Task.FromResult(true);

        // The photos picked; none when the person cancels.
        public Task<List<string>> PickPhotosAsync()
            => Task.FromResult(CrossMedia.Picks.Count > 0 ? new List<string>(CrossMedia.Picks.Dequeue()) : new List<string>());

        // The shot taken; null when the person cancels.
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Shot());

        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options) => Task.FromResult(Shot());

        static MediaFile Shot() => CrossMedia.Shots.Count > 0 ? new MediaFile(CrossMedia.Shots.Dequeue()) : null;
    }
}
