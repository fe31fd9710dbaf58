/*
 * Presents UIImagePickerController from the key window's root view controller and returns a task
 * of Stream that completes once the person picks or cancels. Both handlers are attached before the
 * picker is shown and detached on either outcome. The picker and the task source are stored in
 * fields, and each call replaces them.
 */
using Foundation;
using System;
using UIKit;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using System.IO;
using Jalvelix.iOS.Services;
using Jalvelix.Enums;

[assembly: Xamarin.Forms.Dependency(typeof(PhotoPickerService))]

namespace Jalvelix.iOS.Services
{
    public class PhotoPickerService : IPhotoPickerService
    {
        TaskCompletionSource<Stream> taskCompletionSource;
        UIImagePickerController imagePicker;

        /// <summary>
        /// The picture the person picks from the library, as a stream; none when they cancel.
        /// </summary>
        public Task<Stream> GetImageStreamAsync()
        {
            this.imagePicker = new UIImagePickerController();
            this.imagePicker.FinishedPickingMedia += this.OnImagePickerFinishedPickingMedia;
            this.imagePicker.Canceled += this.OnImagePickerCancelled;

            // Created before the picker is presented, so either handler always finds a source to
            // complete.
            this.taskCompletionSource = new TaskCompletionSource<Stream>();
            UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(this.imagePicker, true, null);

            return this.taskCompletionSource.Task;
        }

        void OnImagePickerFinishedPickingMedia(object sender, UIImagePickerMediaPickedEventArgs args)
        {
            this.imagePicker.DismissModalViewController(true);
            this.UnregisterEventHandlers();

            // Only the type identifier public.image counts as a picture. Any other media type
            // completes the task with null.
            bool isMedia = args.Info[UIImagePickerController.MediaType].ToString() == "public.image";

            if (!isMedia)
            {
                this.taskCompletionSource.SetResult(null);
            }
            else
            {
                UIImage image = args.Info[UIImagePickerController.OriginalImage] as UIImage;

                // The task source is handed to GetMediaFromUIImage, so the result on this branch
                // comes from that call and not from a SetResult here.
                image.GetMediaFromUIImage(taskCompletionSource, MediaFileInfo.Photo);

                this.imagePicker.Dispose();
            }
        }

        void OnImagePickerCancelled(object sender, EventArgs args)
        {
            this.imagePicker.DismissModalViewController(true);
            this.UnregisterEventHandlers();
            // Cancelling gives the caller a null stream, the same as a pick that is not an image.
            this.taskCompletionSource.SetResult(null);
        }

        /// <summary>
        /// Detaching both handlers stops later events from this picker from reaching the service.
        /// </summary>
        void UnregisterEventHandlers()
        {
            this.imagePicker.FinishedPickingMedia -= this.OnImagePickerFinishedPickingMedia;
            this.imagePicker.Canceled -= this.OnImagePickerCancelled;
        }
    }
}
