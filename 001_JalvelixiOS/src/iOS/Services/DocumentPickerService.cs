using System;
using System.Threading.Tasks;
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
        TaskCompletionSource<Jalvelix.Browse.FileData> _completionSource;

        public void OpenFile(NSUrl fileUrl)
        {
            var documentViewController = UIDocumentInteractionController.FromUrl(fileUrl);
            documentViewController.PresentOpenInMenu(UIScreen.MainScreen.Bounds, UIApplication.SharedApplication.KeyWindow.RootViewController.View, true);
        }


        public void OpenFile(string directory, string folderName, string file)
        {
            var filePath = System.IO.Path.Combine(directory, folderName + "/" + file);

            NSUrl fileUrl = new NSUrl(filePath, true);
            var documentViewController = UIDocumentInteractionController.FromUrl(fileUrl);
            documentViewController.PresentOpenInMenu(UIScreen.MainScreen.Bounds, UIApplication.SharedApplication.KeyWindow.RootViewController.View, true);
        }


        public DocumentPickerService()
        {
        }

        void WasCancelled(object sender, EventArgs wasCancelledArgs)
        {
            if (UIDevice.CurrentDevice.Orientation == UIDeviceOrientation.LandscapeLeft
                || UIDevice.CurrentDevice.Orientation == UIDeviceOrientation.LandscapeRight)
                Jalvelix.iOS.AppDelegate.Landscape = false;
            _completionSource.SetResult(null);
        }

        void DocumentWasPicked(object sender, UIDocumentPickedAtUrlsEventArgs e)
        {
            //File picked, url is in args
            if (UIDevice.CurrentDevice.Orientation == UIDeviceOrientation.LandscapeLeft
                || UIDevice.CurrentDevice.Orientation == UIDeviceOrientation.LandscapeRight)
                Jalvelix.iOS.AppDelegate.Landscape = false;

            _completionSource.SetResult(new FileData()
            {
                FilePath = e.Urls[0].Path,
                FileName = e.Urls[0].Path.Substring(e.Urls[0].Path.LastIndexOf('/') + 1),
            });
        }
    }
}
