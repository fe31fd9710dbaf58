/*
 * Drives the app's iCloud sync end to end through its pages, agents and app delegate. A test first
 * calls NewICloudAccount, then LaunchWithICloud or SwitchTo to bring up a device, and Notify to
 * run a sync to its end. Records and Database then read what reached iCloud or the local store.
 * LaunchWithICloud's before callback runs while iCloud is still off, so data added there is what
 * the first sync must upload. A TransmitStatus of 1 marks a row as sent to or received from
 * iCloud, and 0 as still to send.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CloudKit;
using Foundation;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.iOS;
using Jalvelix.Pages;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using UIKit;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    /// <summary>
    /// iCloud sync through the CloudKit replacement: two app data folders that share one CloudKit folder stand in
    /// for two devices on one iCloud account.
    /// </summary>
    public class CloudKitTests
    {
        /// <summary>
        /// A new context on each call, so every check reads what is stored at that moment; callers
        /// dispose it.
        /// </summary>
        static DatabaseContext Database() => new DatabaseContext();

        /// <summary>An iCloud account of the test's own: its CloudKit folder.</summary>
        public static string NewICloudAccount()
        {
            // The "N" format gives 32 hex digits with no dashes, so each call names a folder no
            // other test uses.
            var folder = Path.Combine(Path.GetTempPath(), "jalvelix-tests", "icloud-" + Guid.NewGuid().ToString("N"));
            // Set for the whole process, so every device launched later in the test shares this
            // folder, which is what lets a second device see the first one's records.
            Environment.SetEnvironmentVariable("XAMARIN_IOS_CLOUDKIT", folder);
            return folder;
        }

        /// <summary>Starts the app on a new device (data folder), whose person turns iCloud sync on in the intro.</summary>
        public static async Task<string> LaunchWithICloud(Func<Task> before = null)
        {
            // The intro is left open so the test can press its iCloud button.
            var device = AppStart.Launch(finishIntro: false);
            if (before != null)
                await before();
            var intro = (AppWalkThru)Xamarin.Forms.Application.Current.MainPage;
            // Captured before the click so the wait below ends on the sync the click starts, not
            // on an earlier one.
            var lastSync = App.ICloudSync;
            intro.FindByName<Button>("EnableCloudKitButton").SendClicked();
            await AppStart.Until(() => App.ICloudSync != lastSync);
            // The new sync is awaited to its end, so callers can read its results as soon as this
            // returns.
            await App.ICloudSync;
            Assert.Equal(1, PreferenceValue(Enums.PreferenceType.CloudKitSync));
            return device;
        }

        /// <summary>Starts the app again on the device (data folder) given.</summary>
        public static void SwitchTo(string device)
        {
            // The running sync is ended before the data folder changes, so it does not go on once
            // the folder points at the other device.
            AppStart.EndSync();
            Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_APPDATA", device);
            AppStart.Restart();
        }

        /// <summary>iCloud tells the app of a change: a remote notification, delivered as iOS delivers it; the sync it starts ends.</summary>
        public static async Task Notify()
        {
            var appDelegate = (AppDelegate)UIApplication.SharedApplication.Delegate;
            // An empty payload and a completion handler that ignores its result start the sync;
            // the await then waits on the task App.ICloudSync holds.
            appDelegate.DidReceiveRemoteNotification(UIApplication.SharedApplication, new NSDictionary(), result => { });
            await App.ICloudSync;
        }

        static int PreferenceValue(Enums.PreferenceType type)
        {
            using var db = Database();
            // Single throws unless exactly one row of that preference type exists.
            return db.Preferences.Single(p => p.PreferenceType == (int)type).Value;
        }

        internal static CKRecord[] Records(CKDatabase database, string recordType)
        {
            var records = new System.Collections.Generic.List<CKRecord>();
            // The list is read as soon as AddOperation returns, so this relies on the operation
            // having delivered its records by then; a predicate of true matches every record of
            // the type.
            database.AddOperation(new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))) { RecordFetched = records.Add });
            return records.ToArray();
        }

        internal static CKDatabase Private => CKContainer.DefaultContainer.PrivateCloudDatabase;

        internal static CKDatabase Public => CKContainer.DefaultContainer.PublicCloudDatabase;

        static async Task AddRecords()
        {
            // The vehicle's and company's ids are reused below so the vehicle insurance points at
            // both.
            var vehicle = new Vehicle { Id = Guid.NewGuid(), Name = "Civic", Make = "Honda", Model = "Civic", Year = 2019, PurchaseDate = new DateTime(2020, 1, 2) };
            var company = new InsuranceCompany { Id = Guid.NewGuid(), Name = "Acme", Phone = "555-0100", Website = "acme.example", Address = "Main St" };
            // As the tests check, shops, insurance companies and vehicle insurances land in the
            // private database, and vehicles and emergency contacts in the public one.
            await ServiceContainer.Resolve<IShopAgent>().AddShopAsync(new Shop { Id = Guid.NewGuid(), Name = "Midas", City = "Austin" });
            await ServiceContainer.Resolve<IVehicleAgent>().AddVehicleAsync(vehicle);
            await ServiceContainer.Resolve<IEmergencyContactAgent>().AddEmergencyContact(new EmergencyContact { Id = Guid.NewGuid(), Name = "Police", Phone = "112" });
            await ServiceContainer.Resolve<IInsuranceCompanyAgent>().AddInsuranceCompanyAsync(company);
            await ServiceContainer.Resolve<IVehicleInsuranceAgent>().AddVehicleInsuranceAsync(new VehicleInsurance { Id = Guid.NewGuid(), VehicleId = vehicle.Id, InsuranceCompanyId = company.Id, PolicyNumber = "P-1", EffectiveDate = new DateTime(2026, 1, 1), ExpirationDate = new DateTime(2027, 1, 1) });
        }

        /// <summary>
        /// Turning iCloud on must send all five records to their databases and mark the local rows
        /// as sent, and a further sync must leave the shop record alone.
        /// </summary>
        [Fact]
        public async Task TurnOnICloud_UploadsTheRecords_Once()
        {
            NewICloudAccount();
            await LaunchWithICloud(AddRecords);

            await AppStart.Until(() => Records(Private, "Shop").Length == 1 && Records(Public, "Vehicle").Length == 1 && Records(Public, "EmergencyContact").Length == 1);
            Assert.Equal("Midas", Records(Private, "Shop").Single()["Name"].ToString());
            Assert.Equal("Civic", Records(Public, "Vehicle").Single()["Name"].ToString());
            Assert.Equal("112", Records(Public, "EmergencyContact").Single()["Phone"].ToString());
            Assert.Equal("Acme", Records(Private, "InsuranceCompany").Single()["Name"].ToString());
            Assert.Equal("P-1", Records(Private, "VehicleInsurance").Single()["PolicyNumber"].ToString());
            using (var db = Database())
                Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { db.Shops.Single().TransmitStatus, db.Vehicles.Single().TransmitStatus, db.EmergencyContacts.Single().TransmitStatus, db.InsuranceCompanies.Single().TransmitStatus });

            // An unchanged modification date after another sync shows that rows already marked
            // sent are not saved again.
            var saved = Records(Private, "Shop").Single().ModificationDate;
            await Notify();
            Assert.Equal(saved, Records(Private, "Shop").Single().ModificationDate);
        }
            /// <summary>The root page's tab of the type given, which the person opens.</summary>
        static T Tab<T>() where T : Page
        {
            // Valid only once the intro is finished, when MainPage is a navigation page with the
            // tabbed page at the bottom of its stack.
            var root = (JalvelixTabbedPage)((NavigationPage)Xamarin.Forms.Application.Current.MainPage).Stack[0];
            // Setting CurrentPage selects the tab and the assignment yields that page; Single
            // throws unless exactly one tab is of type T.
            return (T)(root.CurrentPage = root.Children.OfType<T>().Single());
        }

        static async Task<(string first, string second)> TwoDevicesWithRecords()
        {
            NewICloudAccount();
            // The first device uploads, and the wait covers record types of both databases before
            // the second device launches.
            var first = await LaunchWithICloud(AddRecords);
            await AppStart.Until(() => Records(Public, "EmergencyContact").Length == 1 && Records(Private, "InsuranceCompany").Length == 1);
            // The second device adds nothing, so its first sync only downloads; the method returns
            // with it as the current device.
            var second = await LaunchWithICloud();
            await AppStart.Until(() => { using var db = Database(); return db.InsuranceCompanies.Any(); });
            return (first, second);
        }

        /// <summary>
        /// The second device is left on its intro, so the intro is finished first; opening each tab
        /// lets its view model load, and the bags are polled, with ?. for one not yet set.
        /// </summary>
        [Fact]
        public async Task SecondDevice_DownloadsTheRecords_AndShowsThem()
        {
            await TwoDevicesWithRecords();
            AppStart.FinishIntro((AppWalkThru)Xamarin.Forms.Application.Current.MainPage);

            var shops = (ShopsPageViewModel)Tab<ShopsPage>().BindingContext;
            await AppStart.Until(() => shops.ShopBag?.Any(s => s.Name == "Midas") == true);
            var contacts = (EmergencyViewModel)Tab<EmergencyContactPage>().BindingContext;
            await AppStart.Until(() => contacts.ContactBag.Any(c => c.Name == "Police"));
            using var db = Database();
            Assert.Equal("Austin", db.Shops.Single().City);
            Assert.Equal(("Civic", "Honda", 2019), db.Vehicles.AsEnumerable().Select(v => (v.Name, v.Make, v.Year)).Single());
            Assert.Equal("112", db.EmergencyContacts.Single().Phone);
            Assert.Equal(("Acme", "555-0100", "acme.example"), db.InsuranceCompanies.AsEnumerable().Select(i => (i.Name, i.Phone, i.Website)).Single());
            Assert.Equal(("P-1", new DateTime(2027, 1, 1)), db.VehicleInsurances.AsEnumerable().Select(i => (i.PolicyNumber, i.ExpirationDate)).Single());
            // Downloaded rows carry status 1, so the second device does not send them back.
            Assert.All(db.Shops, s => Assert.Equal(1, s.TransmitStatus));
        }

        /// <summary>
        /// An edit on the first device goes up with a sync there and comes down with a sync on the
        /// second, where the row keeps status 1.
        /// </summary>
        [Fact]
        public async Task RecordChangedOnOneDevice_SyncedAgain_ChangesOnTheOther()
        {
            var (first, second) = await TwoDevicesWithRecords();

            SwitchTo(first);
            var shopAgent = ServiceContainer.Resolve<IShopAgent>();
            var shop = (await shopAgent.GetShopsAsync()).Single();
            shop.City = "Dallas";
            await shopAgent.UpdateShopAsync(shop);
            await Notify();
            Assert.Equal("Dallas", Records(Private, "Shop").Single()["City"].ToString());

            SwitchTo(second);
            await Notify();
            using (var db = Database())
                Assert.Equal(("Midas", "Dallas", 1), db.Shops.AsEnumerable().Select(s => (s.Name, s.City, s.TransmitStatus)).Single());
        }

        /// <summary>
        /// A model change, a deletion and an expense amount change all have to travel; the deleted
        /// vehicle stays in the second device's store with IsDeleted set, while the garage lists
        /// only the other vehicle.
        /// </summary>
        [Fact]
        public async Task VehicleAndExpense_ChangedOrDeletedOnOneDevice_ChangeOnTheOther()
        {
            NewICloudAccount();
            var civic = new Vehicle { Id = Guid.NewGuid(), Name = "Daily", Make = "Honda", Model = "Civic", Year = 2019, PurchaseDate = new DateTime(2020, 1, 2), IsPrimaryVehicle = true };
            var sold = new Vehicle { Id = Guid.NewGuid(), Name = "Old", Make = "Toyota", Model = "Corolla", Year = 2008, PurchaseDate = new DateTime(2009, 1, 2) };
            var fuel = new Expense { Id = Guid.NewGuid(), VehicleId = civic.Id, Description = "Fuel", ExpenseType = (int)Enums.ExpenseType.Fuel, Amount = 45m, CreatedDate = new DateTime(2026, 11, 2) };
            var first = await LaunchWithICloud(async () =>
            {
                await ServiceContainer.Resolve<IVehicleAgent>().AddVehicleAsync(civic);
                await ServiceContainer.Resolve<IVehicleAgent>().AddVehicleAsync(sold);
                await ServiceContainer.Resolve<IExpenseAgent>().InsertAsync(fuel);
            });
            await AppStart.Until(() => Records(Public, "Vehicle").Length == 2 && Records(Private, "Expense").Length == 1);
            var second = await LaunchWithICloud();
            await AppStart.Until(() => { using var db = Database(); return db.Vehicles.Count() == 2 && db.Expenses.Any(); });

            SwitchTo(first);
            civic.Model = "Accord";
            await ServiceContainer.Resolve<IVehicleAgent>().UpdateVehicleAsync(civic);
            await ServiceContainer.Resolve<IVehicleAgent>().DeleteVehicleAsync(sold);
            fuel.Amount = 50m;
            await ServiceContainer.Resolve<IExpenseAgent>().UpdateAsync(fuel);
            await Notify();

            SwitchTo(second);
            await Notify();
            // The second device's intro is finished only after its sync, so the tabs open on the
            // synced data.
            AppStart.FinishIntro((AppWalkThru)Xamarin.Forms.Application.Current.MainPage);
            var garage = (VehiclePageViewModel)Tab<GaragePage>().BindingContext;
            await AppStart.Until(() => garage.VehicleBag?.Count == 1);
            Assert.Equal("Accord", garage.VehicleBag.Single().Model);
            var expenses = (ExpensePageViewModel)Tab<ExpensePage>().BindingContext;
            await AppStart.Until(() => expenses.ExpenseBag?.Count == 1);
            Assert.Equal(50m, expenses.ExpenseBag.Single().Amount);
            using (var db = Database())
            {
                Assert.Equal(("Accord", true), (db.Vehicles.Single(v => v.Id == civic.Id).Model, db.Vehicles.Single(v => v.Id == sold.Id).IsDeleted));
                Assert.Equal(50m, db.Expenses.Single().Amount);
            }
        }

        /// <summary>
        /// A true answer queued for the notification permission prompt lets the app subscribe at
        /// start; the only subscription must be a query subscription on Vehicle in the public
        /// database.
        /// </summary>
        [Fact]
        public async Task Start_WithNotificationsAllowed_SubscribesToTheVehicles_AndANotificationRunsTheSync()
        {
            NewICloudAccount();
            UserNotifications.UNUserNotificationCenter.Current.Answers.Enqueue(true);
            await LaunchWithICloud();
            CKSubscription[] subscriptions = null;
            // The result is read right after the call returns, so this relies on the callback
            // having run by then.
            Public.FetchAllSubscriptions((fetched, error) => subscriptions = fetched);
            Assert.Equal("Vehicle", ((CKQuerySubscription)Assert.Single(subscriptions)).RecordType);

            // A shop added after launch is sent by the sync the notification starts.
            await ServiceContainer.Resolve<IShopAgent>().AddShopAsync(new Shop { Id = Guid.NewGuid(), Name = "Midas" });
            await Notify();
            Assert.Equal("Midas", Records(Private, "Shop").Single()["Name"].ToString());
        }

        /// <summary>
        /// Launching without the intro's iCloud button leaves sync off; after a notification,
        /// neither database holds anything and the shop row stays at 0.
        /// </summary>
        [Fact]
        public async Task ICloudOff_SendsNothing()
        {
            NewICloudAccount();
            AppStart.Launch();
            await AddRecords();

            await Notify();

            Assert.Empty(Records(Private, "Shop"));
            Assert.Empty(Records(Public, "Vehicle"));
            Assert.Empty(Records(Public, "EmergencyContact"));
            using var db = Database();
            Assert.Equal(0, db.Shops.Single().TransmitStatus);
        }
            /// <summary>The app's developer publishes a message: a record in the public database.</summary>
        public static void PublishAppMessage(string title, string message, DateTime date)
        {
            // A record ID with only a name falls in the default zone; the record goes straight
            // into the public database, outside the app's own save path, and the save's result is
            // ignored.
            var record = new CKRecord("AppMessage", new CKRecordID(Guid.NewGuid().ToString().ToUpper()));
            record["Title"] = new NSString(title);
            record["Message"] = new NSString(message);
            record["IsNotify"] = NSNumber.FromBoolean(true);
            record["IsRead"] = NSNumber.FromBoolean(false);
            record["NotificationDate"] = (NSDate)date;
            record["ContentType"] = new NSString("0");
            record["LastUpdatedDate"] = (NSDate)date;
            record["IsDeleted"] = NSNumber.FromBoolean(false);
            Public.SaveRecord(record, (saved, error) => { });
        }

        /// <summary>
        /// Each pass launches another device on the same account; both store the two messages as
        /// received and list the later-dated one first. Afterwards SyncCheck returns false, and the
        /// unchanged count of AppMessage records shows that neither device sent the messages back.
        /// </summary>
        [Fact]
        public async Task SyncCheck_StoresThePublicAppMessages_WhichReachTheMessagesPage_OfBothDevices()
        {
            NewICloudAccount();
            PublishAppMessage("Welcome", "Thanks for using Jalvelix.", new DateTime(2026, 1, 5));
            PublishAppMessage("New reports", "See your costs by quarter.", new DateTime(2026, 3, 1));
            for (int device = 0; device < 2; device++)
            {
                await LaunchWithICloud();
                AppStart.FinishIntro((AppWalkThru)Xamarin.Forms.Application.Current.MainPage);

                var list = Tab<PushMessagesPage>().FindByName<ListView>("NotificationListView");
                await AppStart.Until(() => list.ItemsSource?.Cast<Models.AppMessageItem>().Count() == 2);
                Assert.Equal(new[] { "New reports", "Welcome" }, list.ItemsSource.Cast<Models.AppMessageItem>().Select(m => m.Title));
                using (var db = Database())
                    Assert.Equal(new[] { 1, 1 }, db.AppMessages.Select(m => m.TransmitStatus).ToArray());
            }
            Assert.False(await new CloudKitSyncViewModel(null).SyncCheck());
            Assert.Equal(2, Records(Public, "AppMessage").Length);
        }
            /// <summary>
            /// No Notify is run, so the record being in the private database with the row at status
            /// 1 right after the save shows that saving sends it by itself.
            /// </summary>
            [Fact]
        public async Task WithICloudOn_AnInsuranceCompanySaved_IsSentAtOnce()
        {
            NewICloudAccount();
            await LaunchWithICloud();

            await ServiceContainer.Resolve<IInsuranceCompanyAgent>().AddInsuranceCompanyAsync(new InsuranceCompany { Id = Guid.NewGuid(), Name = "Acme", Phone = "555-0100" });

            Assert.Equal("Acme", Records(Private, "InsuranceCompany").Single()["Name"].ToString());
            using var db = Database();
            Assert.Equal(1, db.InsuranceCompanies.Single().TransmitStatus);
        }
    }
}
