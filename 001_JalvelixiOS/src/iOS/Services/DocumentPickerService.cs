/*
 * Implements IFilePicker on iOS. PickFile shows the system document picker and hands back a task
 * that the picker's cancel or pick event completes through the shared _completionSource. The save,
 * edit and delete methods work on paths of the form directory/folder/name. The open and preview
 * methods present UIKit or QuickLook controllers over the key window's root view controller. The
 * attribute registers the class with the Xamarin.Forms DependencyService.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using QuickLook;
using UIKit;
using Jalvelix.Browse;
using Jalvelix.IContracts;
using Jalvelix.iOS.Services;
using Foundation;

[assembly: Xamarin.Forms.Dependency(typeof(DocumentPickerService))]
namespace Jalvelix.iOS.Services
{
    internal class DocumentPickerService : Jalvelix.IContracts.IFilePicker
    {
        /// <summary>
        /// Replaced on each PickFile call; WasCancelled or DocumentWasPicked completes whichever
        /// instance is current.
        /// </summary>
        TaskCompletionSource<Jalvelix.Browse.FileData> _completionSource;

        public void OpenFile(NSUrl fileUrl)
        {
            var documentViewController = UIDocumentInteractionController.FromUrl(fileUrl);
            // Shows the "open in" menu anchored to the full screen bounds inside the root view.
            documentViewController.PresentOpenInMenu(UIScreen.MainScreen.Bounds, UIApplication.SharedApplication.KeyWindow.RootViewController.View, true);
        }


        public void OpenFile(string directory, string folderName, string file)
        {
            // For example, directory "/docs", folderName "Imports" and file "a.pdf" give
            // "/docs/Imports/a.pdf".
            var filePath = System.IO.Path.Combine(directory, folderName + "/" + file);

            // The false argument marks the URL as a file, not a directory.
            NSUrl fileUrl = new NSUrl(filePath, false);
            var documentViewController = UIDocumentInteractionController.FromUrl(fileUrl);
            documentViewController.PresentOpenInMenu(UIScreen.MainScreen.Bounds, UIApplication.SharedApplication.KeyWindow.RootViewController.View, true);
        }


        public DocumentPickerService()
        {
        }

        /// <summary>
        /// The file the person picks with the document picker; none when they cancel.
        /// </summary>
        public Task<FileData> PickFile()
        {
            _completionSource = new TaskCompletionSource<FileData>();

            // "public.data" admits almost any file type, and Import mode gives the app its own
            // copy of the chosen file.
            var picker = new UIDocumentPickerViewController(new[] { "public.data" }, UIDocumentPickerMode.Import);
            picker.WasCancelled += WasCancelled;
            picker.DidPickDocumentAtUrls += DocumentWasPicked;
            UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(picker, true, null);

            return _completionSource.Task;
        }

        public async Task<bool> SaveFileAsync(byte[] fileToSave, string directory, string folderName, string fileName)
        {
            // Wraps the bytes in a stream that is disposed once the awaited save returns.
            using (var data = new MemoryStream(fileToSave))
                return await SaveFileAsync(fileName, data, directory, folderName);
        }

        public async Task<bool> SaveFileAsync(string name, Stream data, string directory, string folderName)
        {
            var folder = Path.Combine(directory, folderName);
            // Does nothing if the folder already exists. File.Create then overwrites any file of
            // the same name, and failures surface as exceptions, not as a false result.
            Directory.CreateDirectory(folder);
            using (var file = File.Create(Path.Combine(folder, name)))
                await data.CopyToAsync(file);
            return true;
        }

        public bool DeleteFolderAsync(string directory, string folderName, string rootDirectory)
        {
            // Null parts become empty, so a null rootDirectory with directory "A" and folderName
            // "B" targets "A/B". The method returns false when the folder is missing and otherwise
            // deletes it with all its contents.
            var folder = Path.Combine(rootDirectory ?? string.Empty, directory ?? string.Empty, folderName);
            if (!Directory.Exists(folder))
                return false;

            Directory.Delete(folder, true);
            return true;
        }

        public async Task<bool> EditFileAsync(byte[] fileToSave, string directory, string folderName, string fileName, string originalFileName)
        {
            var saved = await SaveFileAsync(fileToSave, directory, folderName, fileName);
            // The original is deleted only after the new file is saved and only when the name
            // changed. Renaming "old.pdf" to "new.pdf" writes new.pdf, then removes old.pdf, while
            // the same name is just overwritten.
            if (saved && originalFileName != null && originalFileName != fileName)
                File.Delete(Path.Combine(directory, folderName, originalFileName));
            return saved;
        }

        /// <summary>
        /// Shows the file in the document preview.
        /// </summary>
        public Task ViewDocument(string rootDirectory, string folderName, string fileName)
        {
            var previewController = new QLPreviewController
            {
                DataSource = new PreviewControllerDS(new QLPreviewItemBundle(fileName, Path.Combine(rootDirectory, folderName, fileName))),
                Delegate = new Jalvelix.iOS.UI_Delegates.Preview.QLPreviewControllerViewDelegate()
            };
            UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(previewController, true, null);
            // Returns at once; the task does not wait for the preview to close.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the picture in the image preview.
        /// </summary>
        public Task ViewMediaByPath(string fileName, string path)
        {
            // Presents the image preview for path and returns a finished task without waiting.
            UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(new ImagePreviewController(path), true, null);
            return Task.CompletedTask;
        }

        void WasCancelled(object sender, EventArgs wasCancelledArgs)
        {
            // If the device is in either landscape orientation when the picker closes,
            // AppDelegate.Landscape is set to false; DocumentWasPicked does the same.
            if (UIDevice.CurrentDevice.Orientation == UIDeviceOrientation.LandscapeLeft
                || UIDevice.CurrentDevice.Orientation == UIDeviceOrientation.LandscapeRight)
                Jalvelix.iOS.AppDelegate.Landscape = false;
            // Callers get null when the person cancels.
            _completionSource.SetResult(null);
        }

        void DocumentWasPicked(object sender, UIDocumentPickedAtUrlsEventArgs e)
        {
            //File picked, url is in args
            if (UIDevice.CurrentDevice.Orientation == UIDeviceOrientation.LandscapeLeft
                || UIDevice.CurrentDevice.Orientation == UIDeviceOrientation.LandscapeRight)
                Jalvelix.iOS.AppDelegate.Landscape = false;

            // Only the first picked URL is used. The name is whatever follows the last '/', so
            // "/tmp/Inbox/report.pdf" gives "report.pdf".
            _completionSource.SetResult(new FileData()
            {
                FilePath = e.Urls[0].Path,
                FileName = e.Urls[0].Path.Substring(e.Urls[0].Path.LastIndexOf('/') + 1),
            });
        }
    }
}
