/*
 * Shows the iOS PHPicker for photos or videos and returns the picked items as a list of MediaFile
 * through an awaited task. Each pick method sets the shared root, dir, folderName and
 * photoSelectionLimit fields and replaces mediaPickTcs. It then builds and presents a new picker
 * on the main thread and awaits that task source. The picker's MediaPHPickerDelegate and its
 * MediaPHPickerPresentationDelegate both receive mediaPickTcs, so completing the awaited task is
 * left to them. These fields belong to the instance, so a pick started before the previous one
 * completes overwrites the values the previous one set.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation;
using Photos;
using PhotosUI;
using UIKit;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.iOS.Services;
using Jalvelix.Models;
using Jalvelix.Statics;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(PHPickerService))]

namespace Jalvelix.iOS.Services
{
    public class PHPickerService : IPHPickerService
    {
        private string root = "";
        private string dir = "";
        private string folderName = "";
        /// <summary>
        /// Becomes the picker's SelectionLimit. 0 lets the picker select any number of items and 1
        /// only one.
        /// </summary>
        private int photoSelectionLimit = 1;
        PHPickerViewController _CurrentPHPicker;

        /// <summary>
        /// Replaced by each pick before presenting. It is completed by the delegates that
        /// NewPHPickerViewController attaches.
        /// </summary>
        TaskCompletionSource<IList<MediaFile>> mediaPickTcs;
        TaskCompletionSource<IList<MediaFile>> PHPickerDismissedAttemptTcs;

        /// <summary>
        /// These setters are write-only and store values that NewPHPickerViewController reads when
        /// it builds the delegate.
        /// </summary>
        public string Root { set => root = value; }

        public string Dir { set => dir = value; }

        public string FolderName { set => folderName = value; }

        private int PhotoSelectionLimit { set => photoSelectionLimit = value; }

        #region Persistent Media Pickers
        /// <summary>
        /// Picks images from the public folder with no selection limit.
        /// </summary>
        public async Task<IList<MediaFile>> PickPhotosAsync()
            => await PickAsync(selectSeveral: true);

        public async Task<IList<MediaFile>> PickPhotosFavoriteAlbum(string directory, string folderName, int photoSelectionLimit)
            => await PickAsync(directory, folderName, photoSelectionLimit);

        /// <summary>
        /// Forwards through PickPhotosFavoriteAlbum, so both overloads behave alike.
        /// </summary>
        public async Task<IList<MediaFile>> PickPhotosAsync(string directory, string folderName, int photoSelectionLimit)
            => await PickPhotosFavoriteAlbum(directory, folderName, photoSelectionLimit);

        /// <summary>
        /// The videos the person picks, kept in the folder given of the app's data folder.
        /// </summary>
        public async Task<IList<MediaFile>> PickVideosAsync(string directory, string folderName)
        {
            // Example: a directory of "media" gives a root of AppDataDirectory + "/media/" and a
            // dir of "media/".
            this.Root = (FileSystem.AppDataDirectory + "/" + directory + "/");
            this.Dir = directory + "/";
            this.FolderName = folderName;
            // 0 places no limit on how many videos can be picked.
            this.PhotoSelectionLimit = 0;

            // The constructor argument is only the task's AsyncState: the picker left from the
            // previous pick, or null on the first pick.
            mediaPickTcs = new TaskCompletionSource<IList<MediaFile>>(_CurrentPHPicker);

            // UIKit presentation must run on the main thread. The picker is built inside this
            // callback, so its delegates get whatever mediaPickTcs holds when the callback runs.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _CurrentPHPicker = NewPHPickerViewController(PHPickerFilter.VideosFilter, this.photoSelectionLimit);
                // The picker is presented over the view controller that Xamarin.Essentials reports
                // as current.
                var viewController = Platform.GetCurrentUIViewController();
                viewController.PresentViewController(_CurrentPHPicker, true, null);
            });

            // Stays pending until one of the picker delegates completes mediaPickTcs.
            return await mediaPickTcs.Task;
        }
        #endregion

        #region Non-persistent Media Pickers
        /// <summary>
        /// selectSeveral defaults to false, so this picks a single image from the public folder.
        /// </summary>
        public Task<IList<MediaFile>> PickPhotoAsync()
            => PickAsync();
        #endregion

        #region Private methods
        private async Task<IList<MediaFile>> PickAsync(string directory, string folderName, int photoSelectionLimit)
        {
            this.Root = (FileSystem.AppDataDirectory + "/" + directory + "/");
            this.Dir = directory + "/";
            this.FolderName = folderName;
            this.PhotoSelectionLimit = photoSelectionLimit;

            mediaPickTcs = new TaskCompletionSource<IList<MediaFile>>(_CurrentPHPicker);

            MainThread.BeginInvokeOnMainThread(() =>
            {
                _CurrentPHPicker = NewPHPickerViewController(PHPickerFilter.ImagesFilter, this.photoSelectionLimit);
                var viewController = Platform.GetCurrentUIViewController();
                viewController.PresentViewController(_CurrentPHPicker, true, null);
            });

            return await mediaPickTcs.Task;
        }

        private async Task<IList<MediaFile>> PickAsync(PHAssetMediaType type = PHAssetMediaType.Unknown, bool selectSeveral = false, string title = null)
        {
            // The folder comes from AccessTypes.public_ under AppDataDirectory, and folderName is
            // cleared.
            this.Root = (FileSystem.AppDataDirectory + "/" + AccessTypes.public_ + "/");
            this.Dir = AccessTypes.public_ + "/";
            this.FolderName = "";
            this.PhotoSelectionLimit = selectSeveral ? 0 : 1;

            mediaPickTcs = new TaskCompletionSource<IList<MediaFile>>(_CurrentPHPicker);

            MainThread.BeginInvokeOnMainThread(() => {
                _CurrentPHPicker = NewPHPickerViewController(PHPickerFilter.ImagesFilter, this.photoSelectionLimit);
                var viewController = Platform.GetCurrentUIViewController();
                viewController.PresentViewController(_CurrentPHPicker, true, null);
            });

            return await mediaPickTcs.Task;
        }
        #endregion

        #region Helper methods
        private PHPickerViewController NewPHPickerViewController(PHPickerFilter filter, int photoSelectionLimit)
        {
            // SelectionLimit takes the parameter, which every caller passes from the
            // photoSelectionLimit field.
            var pickerConfiguration = new PHPickerConfiguration() { Filter  = filter, SelectionLimit = photoSelectionLimit };
            // The media type follows the filter: VideosFilter gives Video and any other filter
            // gives Image. root and folderName are read now, and the delegate starts with an empty
            // result list.
            var PHPicker = new PHPickerViewController(pickerConfiguration) { Delegate = new MediaPHPickerDelegate(mediaPickTcs, filter == PHPickerFilter.VideosFilter ? PHAssetMediaType.Video : PHAssetMediaType.Image, root, folderName) { _MediaResult = new List<MediaFile>() } };
            var PHPickerPresentationDelegate = new MediaPHPickerPresentationDelegate(mediaPickTcs);
            // Dismissal of the picker sheet reaches MediaPHPickerPresentationDelegate, which holds
            // the same task source as the picking delegate.
            PHPicker.PresentationController.Delegate = PHPickerPresentationDelegate;

            return PHPicker;
        }
        #endregion
    }
}
