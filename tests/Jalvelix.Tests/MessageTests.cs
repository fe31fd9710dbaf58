/*
 * Covers the app's stored messages and one local notification. The message tests publish two
 * entries to a new iCloud account, launch with iCloud, finish the intro and let
 * CloudKitTests.Notify run the sync, which must store both. They then open the messages tab and
 * check the rows bound to its list view and their read flags. The photo test stores a vehicle
 * directly in the database and opens its photos page through the iOS collection-view delegates. It
 * feeds the photo picker a path to a file that is gone and expects a notification request and no
 * stored media.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Foundation;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.iOS;
using Jalvelix.Managers;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Pages.Vehicle;
using Jalvelix.ViewModels;
using PhotosUI;
using UIKit;
using UserNotifications;
using Xamarin.Forms;
using Xunit;
using Application = Xamarin.Forms.Application;

namespace Jalvelix.Tests
{
    /// <summary>
    /// The app's messages (which the iCloud sync check stores from the public database) and its local notifications.
    /// </summary>
    public class MessageTests
    {
        static DatabaseContext Database() => new DatabaseContext();

        /// <summary>
        /// The root tabs are the first page on the main navigation stack, whatever has been pushed
        /// above them.
        /// </summary>
        static JalvelixTabbedPage Tabs() => (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];

        /// <summary>The messages tab, which the person opens.</summary>
        static PushMessagesPage Messages() => (PushMessagesPage)(Tabs().CurrentPage = Tabs().Children.OfType<PushMessagesPage>().Single());

        /// <summary>
        /// ItemsSource may be null before the list is filled; that gives an empty array instead of
        /// an exception, so callers can poll on Length from the start.
        /// </summary>
        static AppMessageItem[] Listed() => Messages().FindByName<ListView>("NotificationListView").ItemsSource?.Cast<AppMessageItem>().ToArray() ?? new AppMessageItem[0];

        /// <summary>Two messages in the public iCloud database; the app, with iCloud on, hears of them from iCloud.</summary>
        static async Task LaunchWithTwoMessages()
        {
            CloudKitTests.NewICloudAccount();
            CloudKitTests.PublishAppMessage("Welcome", "Thanks for using Jalvelix.", new DateTime(2026, 1, 5));
            CloudKitTests.PublishAppMessage("Tires", "Check your tire pressure this winter.", new DateTime(2026, 11, 20));
            await CloudKitTests.LaunchWithICloud();
            AppStart.FinishIntro((AppWalkThru)Application.Current.MainPage);
            await CloudKitTests.Notify();
            // Confirms the sync stored both messages before any test looks at the page.
            using (var db = Database())
                Assert.Equal(2, db.AppMessages.Count());
        }

        [Fact]
        public async Task Messages_AfterASyncCheck_ShowOnTheMessagesPage()
        {
            await LaunchWithTwoMessages();

            Messages();
            await AppStart.Until(() => Listed().Length == 2);
            // Tires, published later, is listed before Welcome, so the list shows the newest
            // message first.
            Assert.Equal(new[] { ("Tires", "Check your tire pressure this winter."), ("Welcome", "Thanks for using Jalvelix.") }, Listed().Select(m => (m.Title, m.Message)));
            Assert.All(Listed(), m => Assert.False(m.IsRead));
        }

        [Fact]
        public async Task OpenAMessage_ShowsItsText_AndMarksItRead()
        {
            await LaunchWithTwoMessages();
            Messages();
            await AppStart.Until(() => Listed().Length == 2);
            var list = Messages().FindByName<ListView>("NotificationListView");
            var tires = Listed().Single(m => m.Title == "Tires");

            list.SelectedItem = tires;
            // Both the selection and the tap are raised, as a real tap raises both, before the
            // detail page is expected.
            list.SendItemTapped(tires);

            var root = (NavigationPage)Application.Current.MainPage;
            await AppStart.Until(() => root.CurrentPage is AppMessageDetailPage);
            var texts = ((StackLayout)((AppMessageDetailPage)root.CurrentPage).Content).Children.OfType<Label>().Select(l => l.Text).ToArray();
            Assert.Contains("Tires", texts);
            Assert.Contains("Check your tire pressure this winter.", texts);
            // The read flag is written after the detail page opens, so the database is polled; the
            // other message must stay unread.
            await AppStart.Until(() => { using var db = Database(); return db.AppMessages.Single(m => m.Title == "Tires").IsRead; });
            using (var db = Database())
                Assert.False(db.AppMessages.Single(m => m.Title == "Welcome").IsRead);
        }

        [Fact]
        public async Task APhotoThatCannotBeLoaded_PostsANotification_WithTheVehiclesName()
        {
            AppStart.Launch();
            // Picks is a queue of canned picker results; emptying it keeps an earlier test's
            // leftovers from being consumed here.
            PHPickerViewController.Picks.Clear();
            using (var db = Database())
            {
                db.Add(new Vehicle { Id = Guid.NewGuid(), Name = "Daily", Make = "Honda", IsPrimaryVehicle = true });
                db.SaveChanges();
            }
            var garage = (GaragePage)(Tabs().CurrentPage = Tabs().Children.OfType<GaragePage>().Single());
            var vehicles = (VehiclePageViewModel)garage.BindingContext;
            await vehicles.LoadVehiclesAsync();
            await AppStart.Until(() => vehicles.VehicleBag?.Count == 1);
            // The request list is shared with the code that posts notifications, so it is locked
            // while it is cleared and counted.
            lock (UNUserNotificationCenter.Current.Requests)
                UNUserNotificationCenter.Current.Requests.Clear();

            // The vehicle's photos, from its menu; a pick from the library whose file is gone
            new VehicleCollectionViewDelegate(vehicles).ItemSelected(new UICollectionView(new CoreGraphics.CGRect(), null), new NSIndexPath(0, 0));
            var viewPhotos = PictureMaker.AddButton.Menu.Children.OfType<UIAction>().Single(a => a.Title == "View Vehicle Photos");
            viewPhotos.Handler(viewPhotos);
            // The photos page is shown modally inside a NavigationPage, so the wait is on the
            // modal stack.
            await AppStart.Until(() => Application.Current.ModalStack.Count == 1);
            var photos = (VehiclePhotosPageViewModel)((NavigationPage)Application.Current.ModalStack.Last()).CurrentPage.BindingContext;
            // One queued pick whose path points at a missing file; selecting the first photo cell
            // below consumes it.
            PHPickerViewController.Picks.Enqueue(new[] { Path.Combine(Path.GetTempPath(), "jalvelix-tests", "gone", "IMG-20240102-WA0002.jpg") });
            new VehiclePhotosUICollectionViewDelegate(photos).ItemSelected(new UICollectionView(new CoreGraphics.CGRect(), null), new NSIndexPath(0, 0));

            await AppStart.Until(() => { lock (UNUserNotificationCenter.Current.Requests) return UNUserNotificationCenter.Current.Requests.Count == 1; });
            var request = UNUserNotificationCenter.Current.Requests.Single();
            // The notification's title ends with the vehicle's name, and the request carries a
            // fixed identifier.
            Assert.Equal("注意車輛 Daily", request.Content.Title);
            Assert.Equal("VehicleName", request.Identifier);
            using (var db = Database())
                Assert.Empty(db.Medias);
        }
    }
}
