// Stand-in for Plugin.Media (not served here): the photo picker and the camera.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<bool> Initialize();

        /// <summary>
        /// Plain paths here, where Plugin.Media gives a list of MediaFile.
        /// </summary>
        Task<List<string>> PickPhotosAsync();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> TakeVideoAsync(StoreVideoOptions options);
    }
}
