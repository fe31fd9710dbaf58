/*
 * Drives the vehicle photo and image screens through the running app, the way a person would. Each
 * test starts the app with Launch and reaches a page by tapping garage cells, menus and collection
 * cells through the delegates UIKit calls. It then waits with AppStart.Until for the view models
 * to settle before checking what the pages show and what the database and the disk hold. The
 * helpers build on each other: AddPhotos opens the photos modal, queues the picks and taps the add
 * tile, and OpenPhoto adds two photos before opening one. The picker's Picks, Page.Alerts and
 * Page.Answers are static collections shared by all tests, so Launch empties them first.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Foundation;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.iOS;
using Application = Xamarin.Forms.Application;
using Jalvelix.Managers;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Pages.Vehicle;
using Jalvelix.ViewModels;
using PhotosUI;
using UIKit;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class PhotoTests
    {
        /// <summary>The garage tab, which the person opens.</summary>
        static GaragePage Garage()
        {
            // The main page is a NavigationPage whose first page is the tabbed root, and the casts
            // throw if that layout changes.
            var root = (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];
            // Assigning CurrentPage switches to the garage tab as a side effect. The value of the
            // assignment is the GaragePage itself. Single throws unless exactly one child is a
            // GaragePage.
            return (GaragePage)(root.CurrentPage = root.Children.OfType<GaragePage>().Single());
        }

        /// <summary>
        /// Garage is called on each read, so every read of the view model selects the garage tab
        /// again.
        /// </summary>
        static VehiclePageViewModel GarageViewModel() => (VehiclePageViewModel)Garage().BindingContext;

        /// <summary>
        /// Each call opens a new context, so a read sees what the app has saved by then rather than
        /// entities an older context already tracks.
        /// </summary>
        static DatabaseContext Database() => new DatabaseContext();

        /// <summary>The app started on a data folder of its own, with two vehicles in the garage.</summary>
        static async Task Launch()
        {
            // Launch comes first. The clears after it drop picks, alerts and answers that an
            // earlier test left behind in the static collections.
            AppStart.Launch();
            Page.Alerts.Clear();
            Page.Answers.Clear();
            PHPickerViewController.Picks.Clear();
            // The vehicles are written straight to the database rather than through the app, so
            // the garage only shows them once LoadVehiclesAsync reads them.
            using (var db = Database())
            {
                db.AddRange(new Vehicle { Id = Guid.NewGuid(), Name = "Daily", Make = "Honda" }, new Vehicle { Id = Guid.NewGuid(), Name = "Weekend", Make = "Mazda" });
                db.SaveChanges();
            }
            await GarageViewModel().LoadVehiclesAsync();
            // VehicleBag may still be unset after the load, as the null check allows, so the wait
            // ends only when it holds both vehicles.
            await AppStart.Until(() => GarageViewModel().VehicleBag?.Count == 2);
        }

        /// <summary>A photo in the person's library, as the picker hands it over.</summary>
        static string LibraryPhoto(string name)
        {
            // A new GUID folder for each call keeps two photos with the same name from overwriting
            // each other.
            var folder = Path.Combine(Path.GetTempPath(), "jalvelix-tests", "library", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            // The content is "the picture " plus the name. The first test reads this text back
            // from the app's copy to show that the file itself was copied.
            File.WriteAllText(path, "the picture " + name);
            return path;
        }

        /// <summary>A long press on the vehicle's cell in the garage, then a tap on the action of its menu, as UIKit hands them over.</summary>
        static void TapVehicleMenu(string vehicle, string action)
        {
            // The cell index is the vehicle's position in Vehicles, found by name.
            var index = GarageViewModel().Vehicles.Select(v => v.Name).ToList().IndexOf(vehicle);
            // A zero-size collection view is passed with the index path of that item in section 0.
            // The argument order is item then section, as TapPhotoCell names it.
            new VehicleCollectionViewDelegate(GarageViewModel()).ItemSelected(new UICollectionView(new CoreGraphics.CGRect(), null), new NSIndexPath(index, 0));
            // Selecting the cell leaves the vehicle's menu on PictureMaker's AddButton. The title
            // check confirms the menu was built for the vehicle just tapped.
            var menu = PictureMaker.AddButton.Menu;
            Assert.Equal(vehicle, menu.Title);
            // Single throws if the menu has no action with that title, or more than one.
            var tapped = menu.Children.OfType<UIAction>().Single(a => a.Title == action);
            // Calling the handler with its own action is how a tap on the menu item reaches the
            // app.
            tapped.Handler(tapped);
        }

        /// <summary>
        /// Returns the page shown in the topmost modal, which is wrapped in a NavigationPage.
        /// </summary>
        static Page Modal() => ((NavigationPage)Application.Current.ModalStack.Last()).CurrentPage;

        /// <summary>The vehicle's photos, opened from its menu.</summary>
        static async Task<VehiclePhotosPageViewModel> OpenPhotos(string vehicle)
        {
            TapVehicleMenu(vehicle, "View Vehicle Photos");
            // The wait needs exactly one modal with the photos page on it, so a modal left open by
            // an earlier step keeps the wait from ending.
            await AppStart.Until(() => Application.Current.ModalStack.Count == 1 && Modal() is VehiclePhotosPage);
            return (VehiclePhotosPageViewModel)Modal().BindingContext;
        }

        /// <summary>A tap on a cell of the photos' collection: section 0 holds the add tile, section 1 the photos.</summary>
        static void TapPhotoCell(VehiclePhotosPageViewModel photos, int section, int item)
            => new VehiclePhotosUICollectionViewDelegate(photos).ItemSelected(new UICollectionView(new CoreGraphics.CGRect(), null), new NSIndexPath(item, section));

        /// <summary>The Daily's photos, with the photos picked from the library added through the add tile.</summary>
        static async Task<VehiclePhotosPageViewModel> AddPhotos(params string[] names)
        {
            var photos = await OpenPhotos("Daily");
            // One pick holding all the named photos is queued before the tap, so it is waiting
            // when the add tile opens the picker.
            PHPickerViewController.Picks.Enqueue(names.Select(LibraryPhoto).ToArray());
            // Section 0, item 0 is the add tile.
            TapPhotoCell(photos, 0, 0);
            // The database count shows that every photo was stored. MediaBag only needs one item,
            // because the page lists one year at a time: with photos from two years, the first
            // test finds a single photo shown.
            await AppStart.Until(() => Database().Medias.Count() == names.Length && photos.MediaBag.Count > 0);
            return photos;
        }

        /// <summary>A long press on a photo's cell, then a tap on the action of its menu, as UIKit hands them over.</summary>
        static void TapPhotoMenu(VehiclePhotosPageViewModel photos, int item, string action)
        {
            // Section 1 holds the photos, so item is the photo's position among those listed. The
            // touch point is the origin.
            var configuration = new VehiclePhotosUICollectionViewDelegate(photos).GetContextMenuConfiguration(new UICollectionView(new CoreGraphics.CGRect(), null), new[] { new NSIndexPath(item, 1) }, new CoreGraphics.CGPoint());
            // The action provider gets no suggested actions and returns the photo's menu, from
            // which the action is picked by title.
            var tapped = configuration.ActionProvider(new UIMenuElement[0]).Children.OfType<UIAction>().Single(a => a.Title == action);
            tapped.Handler(tapped);
        }

        /// <summary>
        /// Same lookup as Modal. It is read after pushes inside the modal to find the page now on
        /// top.
        /// </summary>
        static Page Top() => ((NavigationPage)Application.Current.ModalStack.Last()).CurrentPage;

        /// <summary>A person's tap on the photo that the layout shows.</summary>
        static void TapPhoto(View layout) => ((TapGestureRecognizer)((StackLayout)layout).Children.OfType<Image>().Single().GestureRecognizers.Single()).SendTapped();

        /// <summary>Two photos of 2024 of the Daily, the later one opened.</summary>
        static async Task<(VehiclePhotosPageViewModel Photos, MediaSwipePage Page)> OpenPhoto()
        {
            // Both photos share a year, so both are listed, the later one first.
            var photos = await AddPhotos("IMG-20240102-WA0002.jpg", "IMG-20240315-WA0003.jpg");
            // Item 0 of section 1 is the first listed photo, which the next test finds is the one
            // with WA0003 in its name.
            TapPhotoCell(photos, 1, 0);
            // Opening the photo pushes the swipe page inside the photos modal, so it becomes the
            // modal's current page.
            await AppStart.Until(() => Top() is MediaSwipePage);
            return (photos, (MediaSwipePage)Top());
        }

        [Fact]
        public async Task AddPhotos_FromTheLibrary_ShowUnderTheirYear_InTheDatabase_AndOnDisk()
        {
            await Launch();

            // With photos from two different years, only the later year's photo ends up in
            // MediaBag.
            var photos = await AddPhotos("IMG-20230512-WA0001.jpg", "IMG-20240102-WA0002.jpg");

            // The year list fills after the photos and lists the newest year first.
            await AppStart.Until(() => photos.PhotoYearBag.Count == 2);
            Assert.Equal(new[] { "2024", "2023" }, photos.PhotoYearBag.Select(y => y.Text));
            Assert.Equal("IMG-20240102-WA0002.jpg", photos.MediaBag.Single().FileName);
            using var db = Database();
            var daily = db.Vehicles.Single(v => v.Name == "Daily");
            // Ordering by DateTaken checks that each stored date falls in the year written in the
            // photo's file name.
            var stored = db.Medias.OrderBy(m => m.DateTaken).ToList();
            Assert.Equal(new[] { 2023, 2024 }, stored.Select(m => m.DateTaken.Year));
            // Both rows belong to the Daily, whose photos page added them.
            Assert.All(stored, m => Assert.Equal(daily.Id, m.VehicleId));
            // The copy is kept under the public subfolder of the app data folder, by file name,
            // and holds the same text LibraryPhoto wrote.
            Assert.All(stored, m => Assert.Equal("the picture " + m.FileName, File.ReadAllText(Path.Combine(FileSystem.AppDataDirectory, "public", m.FileName))));
        }
        [Fact]
        public async Task ChooseAYear_AndSearch_ShowThePhotosOfThatYear_ThatMatch()
        {
            await Launch();
            // Three photos over two years: one in the earlier year and two in the later.
            var photos = await AddPhotos("IMG-20230512-WA0001.jpg", "IMG-20240102-WA0002.jpg", "IMG-20240315-WA0003.jpg");
            var page = (VehiclePhotosPage)Modal();
            var years = page.FindByName<ListView>("YearListView");

            // Selecting the earlier year in the list narrows MediaBag to that year's single photo.
            years.SelectedItem = photos.PhotoYearBag.Single(y => y.Text == "2023");
            await AppStart.Until(() => photos.MediaBag.SingleOrDefault()?.FileName == "IMG-20230512-WA0001.jpg");
            // Selecting the later year brings back its two photos.
            years.SelectedItem = photos.PhotoYearBag.Single(y => y.Text == "2024");
            await AppStart.Until(() => photos.MediaBag.Count == 2);
            // The search text matches only one of that year's two file names.
            page.FindByName<SearchBar>("PhotoSearchBar").Text = "WA0002";

            await AppStart.Until(() => photos.MediaBag.Count == 1);
            // SelectedDateFilterIndex is still 0 after the year and search choices.
            Assert.Equal(("IMG-20240102-WA0002.jpg", 0), (photos.MediaBag.Single().FileName, photos.SelectedDateFilterIndex));
        }

        [Fact]
        public async Task AddVehiclePhotos_FromTheVehiclesMenu_AddsThePickedPhotosToIt()
        {
            await Launch();
            // The picks are queued before the menu tap because this menu action opens the picker
            // directly, without the photos page.
            PHPickerViewController.Picks.Enqueue(new[] { LibraryPhoto("IMG-20240102-WA0002.jpg"), LibraryPhoto("IMG-20240315-WA0003.jpg") });

            TapVehicleMenu("Weekend", "Add Vehicle Photos");

            // The wait is on the database because no photos page is open to watch.
            await AppStart.Until(() => Database().Medias.Count() == 2);
            using var db = Database();
            // Both photos belong to the Weekend, not to the Daily that the other photo tests use.
            Assert.All(db.Medias, m => Assert.Equal(db.Vehicles.Single(v => v.Name == "Weekend").Id, m.VehicleId));
            // Opening the Weekend's photos afterwards shows that the page loads the stored photos.
            var photos = await OpenPhotos("Weekend");
            await AppStart.Until(() => photos.MediaBag.Count == 2);
        }

        [Fact]
        public async Task OpenAPhoto_ShowsItWithItsCaption_ASwipeGoesToTheOther_WhoseMissingFileATapAsksFor()
        {
            await Launch();

            // The photo that opens is the later one.
            var (photos, page) = await OpenPhoto();

            var swipe = (MediaSwipePageViewModel)page.BindingContext;
            // The page title follows the file name of the shown photo.
            Assert.Equal(("IMG-20240315-WA0003.jpg", "IMG-20240315-WA0003.jpg"), (swipe.Media.FileName, page.Title));
            Assert.True(File.Exists(swipe.Media.FilePath));
            // A tap on the list's second item moves the swipe page to the earlier photo. That
            // photo is MediaItems[1] on the photos page, so both pages keep the same order.
            page.FindByName<ListView>("MediaListView").SendItemTapped(swipe.MediaBag[1]);
            Assert.Equal(("IMG-20240102-WA0002.jpg", "IMG-20240102-WA0002.jpg"), (swipe.Media.FileName, page.Title));
            Assert.Equal(photos.MediaItems[1].Id, swipe.Media.Id);
            // With the shown photo's file deleted, the next tap on it reports the file as not
            // downloaded instead of showing it.
            File.Delete(swipe.Media.FilePath);
            TapPhoto(page.Content);
            await AppStart.Until(() => Page.Alerts.Count == 1);
            Assert.Equal("This picture has not been downloaded yet", Page.Alerts.Single());
        }

        [Fact]
        public async Task PreviewAPhoto_FromItsMenu_ShowsIt_AndASwipeGoesToTheOther()
        {
            await Launch();
            var photos = await AddPhotos("IMG-20240102-WA0002.jpg", "IMG-20240315-WA0003.jpg");

            // Preview of item 1 opens the swipe page on that photo, keeping the order of the
            // photos page.
            TapPhotoMenu(photos, 1, "Preview");

            await AppStart.Until(() => Top() is PhotoSwipePage);
            var page = (PhotoSwipePage)Top();
            var swipe = (PhotoSwipePageViewModel)page.BindingContext;
            // CurrentPhoto is the index in that order, so 1 is the earlier photo. The tap on item
            // 0 below moves back to the later one.
            Assert.Equal((1, "IMG-20240102-WA0002.jpg"), (swipe.CurrentPhoto, swipe.Photo.FileName));
            page.FindByName<ListView>("PhotosListView").SendItemTapped(swipe.MediaBag[0]);
            Assert.Equal((0, "IMG-20240315-WA0003.jpg"), (swipe.CurrentPhoto, swipe.Photo.FileName));
        }

        [Fact]
        public async Task TapAPhotoWhoseFileIsNotThere_AsksToDownloadIt()
        {
            await Launch();
            var photos = await AddPhotos("IMG-20240102-WA0002.jpg", "IMG-20240315-WA0003.jpg");
            TapPhotoMenu(photos, 1, "Preview");
            await AppStart.Until(() => Top() is PhotoSwipePage);
            var list = Top().FindByName<ListView>("PhotosListView");
            var swipe = (PhotoSwipePageViewModel)Top().BindingContext;
            // A copy of the list, so references to the original items survive when MediaBag
            // changes.
            var shown = swipe.MediaBag.ToList();
            // Every file is removed so that each tap asks about it.
            shown.ForEach(m => File.Delete(m.FilePath));
            // The answers go to the prompts in tap order: the first photo gets Cancel, the second
            // gets Download.
            Page.Answers.Enqueue("Cancel");
            Page.Answers.Enqueue("Download");

            // Each tap goes to the Image inside the list cell bound to that item.
            shown.ForEach(m => TapPhoto(((ViewCell)list.Cells.Single(c => c.BindingContext == m)).View));

            // Download puts a new item in place of the second photo, so the wait compares
            // references, not Ids.
            await AppStart.Until(() => swipe.MediaBag[1] != shown[1]);
            Assert.Equal(new[] { "This picture has not been downloaded yet", "This picture has not been downloaded yet" }, Page.Alerts);
            // The cancelled photo keeps its very item. The downloaded one is a different item with
            // the same Id.
            Assert.Equal((shown[0], shown[1].Id), (swipe.MediaBag[0], swipe.MediaBag[1].Id));
        }

        [Fact]
        public async Task SaveACaptionAndADescription_ShowOnThePhoto_AndInTheDatabase()
        {
            await Launch();
            var (photos, page) = await OpenPhoto();
            var swipe = (MediaSwipePageViewModel)page.BindingContext;
            var photo = swipe.Media;

            // The caption page is pushed on the opened photo's own navigation inside the modal, so
            // Top sees it and, after Save, sees the photo page again.
            var captionPage = new EditMediaCaptionPage(swipe, photo);
            await page.Navigation.PushAsync(captionPage);
            captionPage.FindByName<Entry>("CaptionEntry").Text = "Front bumper";
            ((EditMediaCaptionViewModel)captionPage.BindingContext).SaveCommand.Execute(null);
            // Save closes the caption page, and the wait detects this by the photo page being on
            // top again.
            await AppStart.Until(() => Top() == page);
            var descriptionPage = new EditMediaDescriptionPage(swipe, photo);
            await page.Navigation.PushAsync(descriptionPage);
            descriptionPage.FindByName<Editor>("DescriptionEditor").Text = "Scratched in the car park";
            ((EditMediaDescriptionViewModel)descriptionPage.BindingContext).SaveCommand.Execute(null);
            await AppStart.Until(() => Top() == page);

            // The photo page's layout shows the caption label, then the description label.
            Assert.Equal(new[] { "Front bumper", "Scratched in the car park" }, ((StackLayout)page.Content).Children.OfType<Label>().Select(l => l.Text));
            // MediaItems[0] on the photos page is the same photo, so the edits also reach the list
            // it was opened from.
            Assert.Equal(("Front bumper", "Scratched in the car park"), (photos.MediaItems[0].Name, photos.MediaItems[0].Description));
            using var db = Database();
            var stored = db.Medias.Single(m => m.Id == photo.Id);
            // The name and description change while the file name stays the same.
            Assert.Equal(("Front bumper", "Scratched in the car park", "IMG-20240315-WA0003.jpg"), (stored.Name, stored.Description, stored.FileName));
        }

        [Fact]
        public async Task PreviewAPhoto_WhenItIsTheOnlyOne_ShowsNothing()
        {
            await Launch();
            var photos = await AddPhotos("IMG-20240102-WA0002.jpg");

            // Item 0 is the only photo.
            TapPhotoMenu(photos, 0, "Preview");

            // There is no condition to wait for, so a short fixed delay gives any page time to
            // open before checking that none did.
            await Task.Delay(100);
            Assert.IsType<VehiclePhotosPage>(Top());
        }

        [Fact]
        public async Task DeleteAPhoto_FromItsMenu_TakesItOffThePhotos_TheDatabase_AndTheDisk()
        {
            await Launch();
            var photos = await AddPhotos("IMG-20240102-WA0002.jpg", "IMG-20240315-WA0003.jpg");
            // MediaItems[0] is the later photo, the one with WA0003 in its name, which item 0 of
            // the menu acts on.
            var deleted = photos.MediaItems[0];

            TapPhotoMenu(photos, 0, "Delete");

            await AppStart.Until(() => photos.MediaBag.Count == 1);
            Assert.Equal("IMG-20240102-WA0002.jpg", photos.MediaBag.Single().FileName);
            // The file is gone from disk. Below, the row is also gone from the database, not
            // marked deleted as a vehicle is.
            Assert.False(File.Exists(deleted.FilePath));
            using var db = Database();
            Assert.Equal(new[] { "IMG-20240102-WA0002.jpg" }, db.Medias.Select(m => m.FileName));
        }

        [Fact]
        public async Task VehicleMenu_Delete_TakesTheVehicleOffTheGarage()
        {
            await Launch();

            TapVehicleMenu("Weekend", "Delete");

            await AppStart.Until(() => GarageViewModel().VehicleBag.Count == 1);
            Assert.Equal("Daily", GarageViewModel().VehicleBag.Single().Name);
            using var db = Database();
            // The vehicle row stays in the database with IsDeleted set, while the garage drops it.
            Assert.True(db.Vehicles.Single(v => v.Name == "Weekend").IsDeleted);
        }

        [Fact]
        public async Task VehicleMenu_EditPhotosOdometerAndServices_OpenTheVehiclesPages()
        {
            await Launch();

            TapVehicleMenu("Weekend", "Edit Vehicle");
            await AppStart.Until(() => Application.Current.ModalStack.Count == 1 && Modal() is AddVehiclePage);
            var form = (AddVehiclePageViewModel)Modal().BindingContext;
            // Edit opens the form as a modal in edit mode, holding the tapped vehicle.
            Assert.Equal(("Weekend", true), (form.Vehicle.Name, form.IsEditMode));
            // Each modal is closed before the next menu action, because OpenPhotos expects exactly
            // one modal.
            await Garage().Navigation.PopModalAsync();
            var photos = await OpenPhotos("Weekend");
            Assert.Equal("Weekend", photos.Vehicle.Name);
            await Garage().Navigation.PopModalAsync();
            // The odometer and services pages are pushed onto the garage's own stack rather than
            // shown as modals.
            TapVehicleMenu("Weekend", "Odometer Information");
            await AppStart.Until(() => Garage().Navigation.NavigationStack.Last() is MileagePage);
            var mileage = (MileagePageViewModel)Garage().Navigation.NavigationStack.Last().BindingContext;
            // The mileage view model fills VehicleBag after the push, so the wait comes before
            // Vehicle is read.
            await AppStart.Until(() => mileage.VehicleBag != null);
            Assert.Equal("Weekend", mileage.Vehicle.Name);
            TapVehicleMenu("Weekend", "Scheduled Services");
            await AppStart.Until(() => Garage().Navigation.NavigationStack.Last() is DiffableScheduledServicePage);
            Assert.Equal("Weekend", ((DiffableScheduledServiceViewModel)Garage().Navigation.NavigationStack.Last().BindingContext).Vehicle.Name);
            // Closing the services page leaves the mileage page on top, since it is still below on
            // the stack.
            Garage().Navigation.NavigationStack.Last().FindByName<Button>("CloseButton").SendClicked();
            await AppStart.Until(() => Garage().Navigation.NavigationStack.Last() is MileagePage);
        }

        /// <summary>The Daily's images, as its images page lists them.</summary>
        static async Task<(VehicleImagesPage Page, VehicleImagePageViewModel Images)> OpenImages()
        {
            // Two images are written straight to the database for the Daily, each pointing at its
            // own library file.
            using (var db = Database())
            {
                var daily = db.Vehicles.Single(v => v.Name == "Daily");
                db.VehicleImages.AddRange(
                    new VehicleImage { Id = Guid.NewGuid(), VehicleId = daily.Id, ImagePath = LibraryPhoto("front.jpg"), ImageDescription = "Front" },
                    new VehicleImage { Id = Guid.NewGuid(), VehicleId = daily.Id, ImagePath = LibraryPhoto("back.jpg"), ImageDescription = "Back" });
                db.SaveChanges();
            }
            // The page takes the Daily's item from the garage's VehicleBag, so Launch must already
            // have loaded it.
            var page = new VehicleImagesPage(GarageViewModel().VehicleBag.Single(v => v.Name == "Daily"));
            await Garage().Navigation.PushAsync(page);
            var images = (VehicleImagePageViewModel)page.BindingContext;
            // The images page loads its bag after the push, and a count of two shows that both
            // rows arrived.
            await AppStart.Until(() => images.VehicleImageBag?.Count == 2);
            return (page, images);
        }

        [Fact]
        public async Task DeleteAnImage_WhenThePersonConfirms_TakesItOffTheImages_AndTheDatabase()
        {
            await Launch();
            var (_, images) = await OpenImages();
            var deleted = images.VehicleImageBag.Single(i => i.ImageDescription == "Back");
            // The queued Yes answers the confirmation prompt that DeleteCommand shows.
            Page.Answers.Enqueue("Yes");

            images.DeleteCommand.Execute(deleted);

            await AppStart.Until(() => images.VehicleImageBag.Count == 1);
            Assert.Equal("Front", images.VehicleImageBag.Single().ImageDescription);
            // The only alert is the confirmation, so a delete that succeeds adds no message.
            Assert.Equal("Are you sure you want to delete this image?", Assert.Single(Page.Alerts));
            using var db = Database();
            // The image row is kept, with IsDeleted set.
            Assert.True(db.VehicleImages.Single(i => i.Id == deleted.Id).IsDeleted);
        }

        [Fact]
        public async Task DeleteAnImage_AsksFirst_AndKeepsItWhenThePersonCancels()
        {
            await Launch();
            var (_, images) = await OpenImages();

            // No answer is queued for the prompt. The image stays listed and no row is marked
            // deleted.
            images.DeleteCommand.Execute(images.VehicleImageBag.First());

            await AppStart.Until(() => Page.Alerts.Count == 1);
            Assert.Equal(2, images.VehicleImageBag.Count);
            using var db = Database();
            Assert.DoesNotContain(db.VehicleImages, i => i.IsDeleted);
        }

        [Fact]
        public async Task DeleteAnImage_ThatIsNoLongerThere_SaysItCouldNotBeDeleted()
        {
            await Launch();
            var (_, images) = await OpenImages();
            var deleted = images.VehicleImageBag.First();
            using (var db = Database())
            {
                // The row is marked deleted behind the page's back, while the page still lists it.
                db.VehicleImages.Single(i => i.Id == deleted.Id).IsDeleted = true;
                db.SaveChanges();
            }
            Page.Answers.Enqueue("Yes");

            images.DeleteCommand.Execute(deleted);

            // The first alert is the confirmation and the second is the failure message.
            await AppStart.Until(() => Page.Alerts.Count == 2);
            Assert.Equal("The image could not be deleted.", Page.Alerts[1]);
        }

        [Fact]
        public async Task EditAnImagesDetails_SavesThem_AndClosesTheDetail()
        {
            await Launch();
            var (page, images) = await OpenImages();
            // The detail page is built on the listed Front item and pushed on the garage's stack
            // above the images page.
            var detail = new VehicleImageDetailPage(images.VehicleImageBag.Single(i => i.ImageDescription == "Front"));
            await Garage().Navigation.PushAsync(detail);

            detail.FindByName<Entry>("DescriptionEntry").Text = "Front, after the repair";
            detail.FindByName<Switch>("ProfileImageSwitch").IsToggled = true;
            ((VehicleImageDetailPageViewModel)detail.BindingContext).UpdateCommand.Execute(null);

            // Update closes the detail and leaves the images page on top.
            await AppStart.Until(() => Garage().Navigation.NavigationStack.Last() == page);
            using var db = Database();
            // Finding the row by its new description shows that the text was saved. The path is
            // still kept.
            var stored = db.VehicleImages.Single(i => i.ImageDescription == "Front, after the repair");
            Assert.True(stored.IsProfileImage);
            Assert.NotNull(stored.ImagePath);
        }
    }
}
