/*
 * Exercises attaching supporting documents to a maintenance record from its documents page. Each
 * device picker takes its result from a queue the test fills before pressing a button:
 * CrossMedia.Picks for the gallery, CrossMedia.Shots for the camera,
 * UIDocumentPickerViewController.Picks for files, LocalModalImplementation.Memos for voice memos,
 * and Page.Answers for prompts, while Page.Alerts collects alerts. A test opens the form through
 * OpenDocuments, taps through Tap, saves with SaveRecord, then checks rows and copies through
 * Database and Stored. A document is stored as soon as it is added, before the form is saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Controls;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.IViews;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Plugin.Media;
using QuickLook;
using UIKit;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class DocumentTests
    {
        /// <summary>The maintenance records, which the person opens from the side menu.</summary>
        static MaintenancePage Maintenance()
            => ((NavigationPage)Application.Current.MainPage).Stack.OfType<MaintenancePage>().SingleOrDefault()
            ?? (MaintenancePage)AppStart.OpenFromMenu("MAINTENANCE RECORDS");

        /// <summary>
        /// Goes through Maintenance, so it opens the page if it is not on the stack yet.
        /// </summary>
        static MaintenancePageViewModel MaintenanceViewModel() => (MaintenancePageViewModel)Maintenance().BindingContext;

        /// <summary>
        /// The page on top of the navigation stack, which tests read after each push or pop.
        /// </summary>
        static Page Top() => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        static DatabaseContext Database() => new DatabaseContext();

        /// <summary>The app started on a data folder of its own, with a primary vehicle and a shop.</summary>
        static void Launch()
        {
            AppStart.Launch();
            // The queues are emptied so answers, picks or memos left by an earlier test cannot
            // reach this one.
            Page.Alerts.Clear();
            Page.Answers.Clear();
            CrossMedia.Picks.Clear();
            CrossMedia.Shots.Clear();
            LocalModalImplementation.Memos.Clear();
            UIDocumentPickerViewController.Picks.Clear();
            using var db = Database();
            // The vehicle and shop give the form's view model something to load, which
            // OpenDocuments waits for.
            db.AddRange(new Vehicle { Id = Guid.NewGuid(), Name = "Daily", IsPrimaryVehicle = true }, new Shop { Id = Guid.NewGuid(), Name = "Midas" });
            db.SaveChanges();
        }

        /// <summary>A file on the device, as a photo, a shot, a memo or a document the person picks.</summary>
        static string DeviceFile(string name)
        {
            // A fresh folder per call, so the same name given twice yields two distinct paths.
            var folder = Path.Combine(Path.GetTempPath(), "jalvelix-tests", "device", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            // Tests compare stored copies against this text, e.g. "the content of invoice.pdf".
            File.WriteAllText(path, "the content of " + name);
            return path;
        }

        /// <summary>The maintenance form in add mode (nothing in the app opens it so), filled in, and its documents page opened.</summary>
        static async Task<(AddMaintenancePage Form, DocumentsPage Documents)> OpenDocuments()
        {
            // The false argument opens the form in add mode.
            var form = new AddMaintenancePage(false);
            await Maintenance().Navigation.PushAsync(form);
            var viewModel = (AddMaintenancePageViewModel)form.BindingContext;
            // The entries are filled only once the view model has loaded a shop and a vehicle.
            await AppStart.Until(() => viewModel.Shop != null && viewModel.Vehicle != null);
            form.FindByName<Entry>("ServiceEntry").Text = "Oil change";
            form.FindByName<Entry>("Price").Text = "49.90";
            form.FindByName<Button>("DocumentsButton").SendClicked();
            // Top is read right after the click, so the documents page must have been pushed by
            // then.
            return (form, (DocumentsPage)Top());
        }

        static SupportingDocumentsViewModel Documents(DocumentsPage page) => (SupportingDocumentsViewModel)page.BindingContext;

        static async Task Tap(DocumentsPage page, string button, int documents)
        {
            page.FindByName<Button>(button).SendClicked();
            // The count is the total expected on the page, not the number this tap adds.
            await AppStart.Until(() => Documents(page).DocumentBag.Count == documents);
        }

        /// <summary>The person goes back to the form and saves it.</summary>
        static async Task SaveRecord(AddMaintenancePage form)
        {
            // A documents page still on top is popped first; after a camera shot it has already
            // closed.
            if (Top() is DocumentsPage)
                await Maintenance().Navigation.PopAsync();
            ((AddMaintenancePageViewModel)form.BindingContext).SaveCommand.Execute(null);
            // Done once the form has left the stack.
            await AppStart.Until(() => !Maintenance().Navigation.NavigationStack.Contains(form));
        }

        /// <summary>
        /// The stored copy lives under the app data folder, in the document's folder name with its
        /// file name.
        /// </summary>
        static string Stored(SupportingDocument document) => Path.Combine(FileSystem.AppDataDirectory, document.FolderName, document.FileName);

        /// <summary>
        /// The gallery gives two photos and the file picker one PDF; after saving there must be one
        /// success alert, three rows tied to the record, and copies whose text matches the picked
        /// files. Reopening the record from the list shows the three again.
        /// </summary>
        [Fact]
        public async Task AttachPhotosAndAFile_AreSavedWithTheRecord_AndShowInItsDocuments()
        {
            Launch();
            var (form, documents) = await OpenDocuments();

            CrossMedia.Picks.Enqueue(new[] { DeviceFile("IMG_0001.jpg"), DeviceFile("IMG_0002.jpg") });
            await Tap(documents, "GalleryButton", 2);
            UIDocumentPickerViewController.Picks.Enqueue(DeviceFile("invoice.pdf"));
            await Tap(documents, "FileButton", 3);
            await SaveRecord(form);

            Assert.Equal("Maintenance and supporting documents have been successfully updated", Assert.Single(Page.Alerts));
            using (var db = Database())
            {
                var maintenance = db.Maintenances.Single();
                var stored = db.SupportingDocuments.OrderBy(d => d.Name).ToList();
                // Names carry no extension, which is kept apart, so "IMG_0001" plus ".jpg"
                // rebuilds the picked file name that the content text ends with.
                Assert.Equal(new[] { "IMG_0001", "IMG_0002", "invoice" }, stored.Select(d => d.Name));
                Assert.All(stored, d => Assert.Equal(maintenance.Id, d.MaintenanceId));
                Assert.All(stored, d => Assert.Equal("the content of " + d.Name + d.Extension, File.ReadAllText(Stored(d))));
            }

            await AppStart.Until(() => MaintenanceViewModel().MaintenanceBag.Count == 1);
            // Selecting the row in the list opens the record in the form again.
            Maintenance().FindByName<MaintenanceListView>("nativeListView").SelectedItem = MaintenanceViewModel().MaintenanceBag.Single();
            await AppStart.Until(() => Top() is AddMaintenancePage);
            ((AddMaintenancePage)Top()).FindByName<Button>("DocumentsButton").SendClicked();
            var shown = Documents((DocumentsPage)Top());
            await AppStart.Until(() => shown.DocumentBag.Count == 3);
            Assert.Equal(new[] { "IMG_0001", "IMG_0002", "invoice" }, shown.DocumentBag.Select(d => d.Name).OrderBy(n => n));
        }

        /// <summary>
        /// The shop and vehicle are added while iCloud is off, and the file queue is cleared there
        /// because DocumentTests.Launch is not used. The document goes only to the private
        /// database, and a second device then receives it tied to its maintenance record, with the
        /// file's content.
        /// </summary>
        [Fact]
        public async Task WithICloudOn_TheDocuments_AreSentToTheOwnDatabase_AndReachTheSecondDevice_WithTheirRecord()
        {
            CloudKitTests.NewICloudAccount();
            await CloudKitTests.LaunchWithICloud(async () =>
            {
                UIDocumentPickerViewController.Picks.Clear();
                await ServiceContainer.Resolve<IShopAgent>().AddShopAsync(new Shop { Id = Guid.NewGuid(), Name = "Midas" });
                await ServiceContainer.Resolve<IVehicleAgent>().AddVehicleAsync(new Vehicle { Id = Guid.NewGuid(), Name = "Daily", IsPrimaryVehicle = true });
            });
            AppStart.FinishIntro((AppWalkThru)Application.Current.MainPage);
            var (form, documents) = await OpenDocuments();
            UIDocumentPickerViewController.Picks.Enqueue(DeviceFile("invoice.pdf"));
            await Tap(documents, "FileButton", 1);
            await SaveRecord(form);
            await CloudKitTests.Notify();

            Assert.Single(CloudKitTests.Records(CloudKitTests.Private, "SupportingDocument"));
            Assert.Empty(CloudKitTests.Records(CloudKitTests.Public, "SupportingDocument"));
            await CloudKitTests.LaunchWithICloud();
            await AppStart.Until(() => { using var db = Database(); return db.SupportingDocuments.Any(); });
            using var check = Database();
            var document = check.SupportingDocuments.Single();
            Assert.Equal(("invoice", check.Maintenances.Single().Id), (document.Name, document.MaintenanceId.Value));
            Assert.Equal("the content of invoice.pdf", File.ReadAllText(Stored(document)));
        }

        /// <summary>
        /// A camera shot adds one document and closes the documents page by itself, returning to
        /// the form.
        /// </summary>
        [Fact]
        public async Task TakeAPhoto_WithTheCamera_IsAttached_AndTheDocumentsPageCloses()
        {
            Launch();
            var (form, documents) = await OpenDocuments();

            CrossMedia.Shots.Enqueue(DeviceFile("IMG_0100.jpg"));
            await Tap(documents, "CameraButton", 1);
            await AppStart.Until(() => Top() == form);
            await SaveRecord(form);

            using var db = Database();
            var stored = db.SupportingDocuments.Single();
            Assert.Equal(("IMG_0100", db.Maintenances.Single().Id), (stored.Name, stored.MaintenanceId.Value));
            Assert.True(File.Exists(Stored(stored)));
        }

        /// <summary>
        /// The same file is shot twice; the second shot raises a prompt, answered "Yes" from the
        /// queue, and a second document is then added.
        /// </summary>
        [Fact]
        public async Task TakeTheSamePhotoAgain_AsksFirst_AndAttachesItWhenThePersonSaysYes()
        {
            Launch();
            var (form, documents) = await OpenDocuments();
            var photo = DeviceFile("IMG_0100.jpg");
            CrossMedia.Shots.Enqueue(photo);
            await Tap(documents, "CameraButton", 1);
            await AppStart.Until(() => Top() == form);

            // Opening the documents page again loads the document already attached.
            form.FindByName<Button>("DocumentsButton").SendClicked();
            documents = (DocumentsPage)Top();
            await AppStart.Until(() => Documents(documents).DocumentBag.Count == 1);
            // The answer is queued before the tap because the prompt is shown while the tap is
            // handled.
            Page.Answers.Enqueue("Yes");
            CrossMedia.Shots.Enqueue(photo);
            await Tap(documents, "CameraButton", 2);

            Assert.Equal("Du tog till en bild som redan är i samlingen. Vill du använda den istället?", Assert.Single(Page.Alerts));
            using var db = Database();
            Assert.Equal(2, db.SupportingDocuments.Count());
        }

        /// <summary>
        /// A memo keeps its ".m4a" extension apart from its name.
        /// </summary>
        [Fact]
        public async Task RecordAVoiceMemo_IsAttached()
        {
            Launch();
            var (form, documents) = await OpenDocuments();

            LocalModalImplementation.Memos.Enqueue(DeviceFile("memo.m4a"));
            await Tap(documents, "MemoButton", 1);
            await SaveRecord(form);

            using var db = Database();
            var stored = db.SupportingDocuments.Single();
            Assert.Equal(("memo", ".m4a"), (stored.Name, stored.Extension));
            Assert.True(File.Exists(Stored(stored)));
        }

        [Fact]
        public async Task RemoveADocument_TakesItOff_WithItsFile()
        {
            Launch();
            var (form, documents) = await OpenDocuments();
            CrossMedia.Picks.Enqueue(new[] { DeviceFile("IMG_0001.jpg"), DeviceFile("IMG_0002.jpg") });
            await Tap(documents, "GalleryButton", 2);
            // The path is read before the delete because the row is gone afterwards.
            string removedFile;
            using (var db = Database())
                removedFile = Stored(db.SupportingDocuments.Single(d => d.Name == "IMG_0001"));

            // Swipes the row and taps its Delete action.
            AppStart.TapRowAction(documents.FindByName<ListView>("DocumentsListView"), Documents(documents).DocumentBag.Single(d => d.Name == "IMG_0001"), "Delete");

            await AppStart.Until(() => Documents(documents).DocumentBag.Count == 1);
            await SaveRecord(form);
            using var check = Database();
            Assert.Equal("IMG_0002", check.SupportingDocuments.Single().Name);
            Assert.Equal(check.Maintenances.Single().Id, check.SupportingDocuments.Single().MaintenanceId);
            // The stored file is deleted along with the row, while the remaining document still
            // belongs to the saved record.
            Assert.False(File.Exists(removedFile));
            Assert.Equal("Maintenance and supporting documents have been successfully updated", Assert.Single(Page.Alerts));
        }

        /// <summary>
        /// The edit page is pushed directly with the document's item; saving it returns to the
        /// documents page and renames the row in the store.
        /// </summary>
        [Fact]
        public async Task EditADocument_ChangesItsName()
        {
            Launch();
            var (form, documents) = await OpenDocuments();
            CrossMedia.Picks.Enqueue(new[] { DeviceFile("IMG_0001.jpg"), DeviceFile("IMG_0002.jpg") });
            await Tap(documents, "GalleryButton", 2);

            var edit = new EditSupportingDocumentPage(Documents(documents).DocumentBag.Single(d => d.Name == "IMG_0001"));
            await Maintenance().Navigation.PushAsync(edit);
            edit.FindByName<Entry>("NameEntry").Text = "Receipt";
            ((EditSupportingDocumentPageViewModel)edit.BindingContext).SaveCommand.Execute(null);

            await AppStart.Until(() => Top() == documents);
            using var db = Database();
            Assert.Equal(new[] { "IMG_0002", "Receipt" }, db.SupportingDocuments.OrderBy(d => d.Name).Select(d => d.Name));
        }

        /// <summary>
        /// A photo opens in the app's image preview, whose only subview shows the stored file;
        /// another file type opens in a Quick Look preview whose first item carries the file name
        /// and path.
        /// </summary>
        [Fact]
        public async Task TapADocument_ShowsItsPreview()
        {
            Launch();
            var (form, documents) = await OpenDocuments();
            CrossMedia.Picks.Enqueue(new[] { DeviceFile("IMG_0001.jpg") });
            await Tap(documents, "GalleryButton", 1);
            UIDocumentPickerViewController.Picks.Enqueue(DeviceFile("invoice.pdf"));
            await Tap(documents, "FileButton", 2);
            var list = documents.FindByName<SupportingDocumentsListView>("DocumentsListView");
            var root = UIApplication.SharedApplication.KeyWindow.RootViewController;

            void TapRow(string name)
            {
                // Each cell's binding context is the DocumentItem it shows; the tap goes to the
                // cell view's single gesture recognizer.
                var cell = (ViewCell)list.Cells.Single(c => ((DocumentItem)c.BindingContext).Name == name);
                ((TapGestureRecognizer)cell.View.GestureRecognizers.Single()).SendTapped();
            }

            TapRow("IMG_0001");
            await AppStart.Until(() => root.PresentedViewController is Jalvelix.iOS.ImagePreviewController);
            var photo = Documents(documents).DocumentBag.Single(d => d.Name == "IMG_0001");
            var image = (UIImageView)root.PresentedViewController.View.Subviews.Single();
            Assert.Equal(photo.FilePath, image.Image.Path);

            TapRow("invoice");
            await AppStart.Until(() => root.PresentedViewController is QLPreviewController);
            var preview = (QLPreviewController)root.PresentedViewController;
            var item = preview.DataSource.GetPreviewItem(preview, 0);
            var invoice = Documents(documents).DocumentBag.Single(d => d.Name == "invoice");
            Assert.Equal((invoice.FileName, invoice.FilePath), (item.ItemTitle, item.ItemUrl.Path));
            Assert.True(File.Exists(item.ItemUrl.Path));
        }

        /// <summary>
        /// With every queue empty, each picker yields nothing. There is no count to wait on, so a
        /// fixed half-second delay lets the button handlers run before checking that no document
        /// was added and that the record still saves.
        /// </summary>
        [Fact]
        public async Task CancelledPicks_AddNothing()
        {
            Launch();
            var (form, documents) = await OpenDocuments();

            documents.FindByName<Button>("GalleryButton").SendClicked();
            documents.FindByName<Button>("FileButton").SendClicked();
            documents.FindByName<Button>("MemoButton").SendClicked();
            documents.FindByName<Button>("CameraButton").SendClicked();
            await Task.Delay(500);

            Assert.Empty(Documents(documents).DocumentBag);
            await SaveRecord(form);
            using var db = Database();
            Assert.Empty(db.SupportingDocuments);
            Assert.Single(db.Maintenances);
        }
    }
}
