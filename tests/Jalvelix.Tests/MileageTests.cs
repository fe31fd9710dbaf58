/*
 * Tests the mileage log. Each test launches the app and adds vehicles through the add-vehicle form
 * pushed on the mileage page's navigation. It then switches the root tabs to the mileage page and
 * waits until its vehicle list holds all of them. A trip is logged by tapping a vehicle in the
 * list, which opens the trip form; SaveForm fills and saves it. The tests compare the log, its
 * total and the database rows, and they poll with AppStart.Until because loading, saving and
 * reloading run asynchronously.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class MileageTests
    {
        /// <summary>
        /// The tabs are the first page on the main navigation stack, below any pushed form.
        /// </summary>
        static JalvelixTabbedPage Root() => (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];

        static MileagePage Mileage() => Root().Children.OfType<MileagePage>().Single();

        static MileagePageViewModel Log() => (MileagePageViewModel)Mileage().BindingContext;

        static DatabaseContext Database() => new DatabaseContext();

        /// <summary>Adds a vehicle through the garage's form.</summary>
        static async Task AddVehicle(string name)
        {
            var form = new AddVehiclePage();
            await Mileage().Navigation.PushAsync(form);
            var vehicle = ((AddVehiclePageViewModel)form.BindingContext).Vehicle;
            (vehicle.Name, vehicle.Make, vehicle.LicensePlate) = (name, "Honda", name + "-1");
            ((AddVehiclePageViewModel)form.BindingContext).SaveCommand.Execute(null);
            // The form is popped when the save is accepted, so the vehicle is stored before the
            // next one or the tab switch.
            await AppStart.Until(() => !Mileage().Navigation.NavigationStack.Contains(form));
        }

        /// <summary>Starts the app with the vehicles and shows the mileage tab, as a person chooses it.</summary>
        static async Task OpenLog(params string[] vehicles)
        {
            AppStart.Launch();
            foreach (var name in vehicles)
                await AddVehicle(name);
            Root().CurrentPage = Mileage();
            // Waits until the log has loaded as many vehicles as were added; with none added, it
            // waits for a non-null empty list.
            await AppStart.Until(() => Log().VehicleBag?.Count == vehicles.Length);
        }

        /// <summary>Fills in the trip form that is open, picks the vehicle and saves; the form closes.</summary>
        static async Task SaveForm(string vehicle, Action<MileageItem> input)
        {
            // The trip form is the last page pushed onto the mileage navigation.
            var form = (AddMileagePage)Mileage().Navigation.NavigationStack.Last();
            var viewModel = (AddMileagePageViewModel)form.BindingContext;
            // VehicleBag stays null until the form has loaded its vehicles.
            await AppStart.Until(() => viewModel.VehicleBag != null);
            // Single needs the vehicle name to be unique among the loaded vehicles.
            viewModel.Vehicle = viewModel.VehicleBag.Single(v => v.Name == vehicle);
            input(viewModel.MileageItem);
            viewModel.SaveCommand.Execute(null);
            await AppStart.Until(() => !Mileage().Navigation.NavigationStack.Contains(form));
        }

        /// <summary>Logs a trip: a tap on the log's vehicle list opens the form, as the mileage page opens it.</summary>
        static async Task LogTrip(string vehicle, decimal miles, decimal cost, string note)
        {
            // The count before the save is kept so the wait below can see exactly one new trip
            // arrive.
            int count = Log().MileageBag.Count;
            var list = Mileage().FindByName<ListView>("MileageListView");
            // Tapping a vehicle row is what pushes the trip form.
            list.SendItemTapped(Log().VehicleBag.Single(v => v.Name == vehicle));
            await SaveForm(vehicle, t => { t.RouteValue = miles; t.TripCost = cost; t.Description = note; });
            await AppStart.Until(() => Log().MileageBag.Count == count + 1);
        }

        [Fact]
        public async Task LogTwoTrips_ShowInTheLogWithTheirTotal_AndInTheDatabase()
        {
            await OpenLog("Daily");
            Page.Alerts.Clear();

            await LogTrip("Daily", 12.5m, 7.25m, "Office");
            await LogTrip("Daily", 4m, 3.5m, "Shop");

            // Worked total: 7.25 + 3.5 = 10.75; TotalAmount is a string, so it is parsed with the
            // current culture before comparing.
            await AppStart.Until(() => decimal.Parse(Log().TotalAmount) == 10.75m);
            Assert.Empty(Page.Alerts);
            Assert.Equal(new[] { "Office", "Shop" }, Log().MileageBag.Select(t => t.Description).OrderBy(d => d));
            using var db = Database();
            var vehicleId = db.Vehicles.Single().Id;
            var stored = db.Mileages.OrderBy(m => m.Description).ToList();
            Assert.Equal(new[] { ("Office", 12.5m, 7.25m), ("Shop", 4m, 3.5m) }, stored.Select(m => (m.Description, m.RouteValue, m.TripCost)));
            // Each stored trip belongs to the one vehicle, is not flagged deleted and was created
            // today.
            Assert.All(stored, m => Assert.Equal((vehicleId, false, DateTime.Today), (m.VehicleId, m.IsDeleted, m.CreatedDate.Date)));
        }

        [Fact]
        public async Task EditTrip_ChangesItInTheLog_AndInTheDatabase()
        {
            await OpenLog("Daily");
            await LogTrip("Daily", 12.5m, 7.25m, "Office");
            var trip = Log().MileageBag.Single();

            // No page opens the form in edit mode; the form is opened so, on the trip.
            await Mileage().Navigation.PushAsync(new AddMileagePage(true, trip));
            await SaveForm("Daily", t => { t.RouteValue = 20m; t.TripCost = 11m; });

            // The form edits the log's own item: the log shows the trip as the database holds it once it reads it again.
            await AppStart.Until(() => Log().MileageBag.Single() != trip && decimal.Parse(Log().TotalAmount) == 11m);
            // The reloaded trip has the new distance.
            Assert.Equal(20m, Log().MileageBag.Single().RouteValue);
            using var db = Database();
            var stored = db.Mileages.Single();
            // The same Id shows the trip was updated in place, and the description, untouched on
            // the form, is kept.
            Assert.Equal((trip.Id, 20m, 11m, "Office"), (stored.Id, stored.RouteValue, stored.TripCost, stored.Description));
        }

        [Fact]
        public async Task DeleteTrip_TakesItOffTheLog()
        {
            await OpenLog("Daily");
            await LogTrip("Daily", 12.5m, 7.25m, "Office");
            await LogTrip("Daily", 4m, 3.5m, "Shop");
            var deleted = Log().MileageBag.Single(t => t.Description == "Shop");

            // Deletion goes through the row's Delete action on the list named nativeListView.
            AppStart.TapRowAction(Mileage().FindByName<ListView>("nativeListView"), deleted, "Delete");

            // Worked total after deleting the 3.5 trip: 10.75 − 3.5 = 7.25.
            await AppStart.Until(() => Log().MileageBag.Count == 1 && decimal.Parse(Log().TotalAmount) == 7.25m);
            Assert.Equal("Office", Log().MileageBag.Single().Description);
            using var db = Database();
            // The deleted trip stays in the database flagged as deleted; only the log drops it.
            Assert.True(db.Mileages.Single(m => m.Id == deleted.Id).IsDeleted);
            Assert.False(db.Mileages.Single(m => m.Id != deleted.Id).IsDeleted);
        }

        [Fact]
        public async Task SaveTrip_WithoutAVehicle_IsRefusedWithItsAlert()
        {
            await OpenLog("Daily");
            // The tap opens the form, and no vehicle is then picked on it.
            Mileage().FindByName<ListView>("MileageListView").SendItemTapped(Log().VehicleBag.Single());
            var form = (AddMileagePage)Mileage().Navigation.NavigationStack.Last();
            var viewModel = (AddMileagePageViewModel)form.BindingContext;
            // Cleared after the form opens so only the save's alert is counted.
            Page.Alerts.Clear();

            viewModel.MileageItem.RouteValue = 12.5m;
            viewModel.SaveCommand.Execute(null);

            await AppStart.Until(() => Page.Alerts.Count == 1);
            Assert.Equal("Please select a vehicle", Page.Alerts.Single());
            // The refused save leaves the form open and stores no trip.
            Assert.Contains(form, Mileage().Navigation.NavigationStack);
            using var db = Database();
            Assert.Empty(db.Mileages);
        }
    }
}
