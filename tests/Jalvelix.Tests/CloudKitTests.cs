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
        static DatabaseContext Database() => new DatabaseContext();

        /// <summary>An iCloud account of the test's own: its CloudKit folder.</summary>
        public static string NewICloudAccount()
        {
            var folder = Path.Combine(Path.GetTempPath(), "jalvelix-tests", "icloud-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XAMARIN_IOS_CLOUDKIT", folder);
            return folder;
        }

        /// <summary>Starts the app on a new device (data folder), whose person turns iCloud sync on in the intro.</summary>
        public static async Task<string> LaunchWithICloud(Func<Task> before = null)
        {
            var device = AppStart.Launch(finishIntro: false);
            if (before != null)
                await before();
            var intro = (AppWalkThru)Xamarin.Forms.Application.Current.MainPage;
            intro.FindByName<Button>("EnableCloudKitButton").SendClicked();
            await AppStart.Until(() => PreferenceValue(Enums.PreferenceType.CloudKitSync) == 1);
            return device;
        }

        /// <summary>Starts the app again on the device (data folder) given.</summary>
        public static void SwitchTo(string device)
        {
            Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_APPDATA", device);
            AppStart.Restart();
        }

        /// <summary>iCloud tells the app of a change: a remote notification, delivered as iOS delivers it.</summary>
        public static void Notify()
        {
            var appDelegate = (AppDelegate)UIApplication.SharedApplication.Delegate;
            appDelegate.DidReceiveRemoteNotification(UIApplication.SharedApplication, new NSDictionary(), result => { });
        }

        static int PreferenceValue(Enums.PreferenceType type)
        {
            using var db = Database();
            return db.Preferences.Single(p => p.PreferenceType == (int)type).Value;
        }

        static CKRecord[] Records(CKDatabase database, string recordType)
        {
            var records = new System.Collections.Generic.List<CKRecord>();
            database.AddOperation(new CKQueryOperation(new CKQuery(recordType, NSPredicate.FromValue(true))) { RecordFetched = records.Add });
            return records.ToArray();
        }

        static CKDatabase Private => CKContainer.DefaultContainer.PrivateCloudDatabase;

        static CKDatabase Public => CKContainer.DefaultContainer.PublicCloudDatabase;

        static async Task AddRecords()
        {
            await ServiceContainer.Resolve<IShopAgent>().AddShopAsync(new Shop { Id = Guid.NewGuid(), Name = "Midas", City = "Austin" });
            await ServiceContainer.Resolve<IVehicleAgent>().AddVehicleAsync(new Vehicle { Id = Guid.NewGuid(), Name = "Civic", Make = "Honda", Model = "Civic", Year = 2019, PurchaseDate = new DateTime(2020, 1, 2) });
            await ServiceContainer.Resolve<IEmergencyContactAgent>().AddEmergencyContact(new EmergencyContact { Id = Guid.NewGuid(), Name = "Police", Phone = "112" });
            await ServiceContainer.Resolve<IInsuranceCompanyAgent>().AddInsuranceCompanyAsync(new InsuranceCompany { Id = Guid.NewGuid(), Name = "Acme", Phone = "555-0100", Website = "acme.example", Address = "Main St" });
        }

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
            using (var db = Database())
                Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { db.Shops.Single().TransmitStatus, db.Vehicles.Single().TransmitStatus, db.EmergencyContacts.Single().TransmitStatus, db.InsuranceCompanies.Single().TransmitStatus });

            var saved = Records(Private, "Shop").Single().ModificationDate;
            Notify();
            await Task.Delay(300);
            Assert.Equal(saved, Records(Private, "Shop").Single().ModificationDate);
        }
    }
}
