/*
 * Checks the garage tab. Vehicles are added through the add form pushed on the garage's navigation
 * stack and edited through the view model's GoToVehicleAsync. They are also deleted and made
 * primary. Each result is checked in the view model's vehicle bag and in a new database context.
 * Garage() switches to the garage tab each time it is called, so every helper that uses it keeps
 * that tab current.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class GarageTests
    {
        /// <summary>The garage tab, which the person opens.</summary>
        static GaragePage Garage()
        {
            var root = (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];
            // The assignment's value is the page itself, so this both selects the tab and returns
            // it.
            return (GaragePage)(root.CurrentPage = root.Children.OfType<GaragePage>().Single());
        }

        static VehiclePageViewModel GarageViewModel() => (VehiclePageViewModel)Garage().BindingContext;

        static DatabaseContext Database() => new DatabaseContext();

        /// <summary>Fills in the vehicle form that is open (as DashboardPage opens it) and saves it.</summary>
        static async Task SaveForm(Action<VehicleItem> input)
        {
            // The form is expected on top of the garage's stack, where both the add helper and
            // GoToVehicleAsync leave it.
            var form = (AddVehiclePage)Garage().Navigation.NavigationStack.Last();
            var viewModel = (AddVehiclePageViewModel)form.BindingContext;
            // The caller's lambda sets fields on the form's vehicle item, the values the form's
            // controls bind to.
            input(viewModel.Vehicle);
            // Execute returns nothing to await. The save is judged done when the form leaves the
            // stack.
            viewModel.SaveCommand.Execute(null);
            await AppStart.Until(() => !Garage().Navigation.NavigationStack.Contains(form));
        }

        static async Task<VehicleItem> AddVehicle(string name, string make, string plate)
        {
            await Garage().Navigation.PushAsync(new AddVehiclePage());
            await SaveForm(v => { v.Name = name; v.Make = make; v.LicensePlate = plate; });
            // VehicleBag can be null before its first load, so ?. with == true keeps the wait
            // going.
            await AppStart.Until(() => GarageViewModel().VehicleBag?.Any(v => v.Name == name) == true);
            // This returns the garage's own item, whose Id later edits, deletes and checks use.
            return GarageViewModel().VehicleBag.Single(v => v.Name == name);
        }

        [Fact]
        public async Task AddVehicle_ShowsInTheGarage_AndInTheDatabase()
        {
            AppStart.Launch();
            // Alerts are cleared after launching, so any alert seen comes from this add.
            Page.Alerts.Clear();

            var vehicle = await AddVehicle("Daily", "Honda", "ABC-123");

            Assert.Empty(Page.Alerts);
            Assert.Equal("Honda", vehicle.Make);
            // BagCount is expected to follow the bag: one vehicle gives a count of 1.
            Assert.Equal(1, GarageViewModel().BagCount);
            using var db = Database();
            var stored = db.Vehicles.Single();
            Assert.Equal(("Daily", "Honda", "ABC-123"), (stored.Name, stored.Make, stored.LicensePlate));
        }

        [Fact]
        public async Task EditVehicle_ChangesItInTheGarage_AndInTheDatabase()
        {
            AppStart.Launch();
            var vehicle = await AddVehicle("Daily", "Honda", "ABC-123");

            await GarageViewModel().GoToVehicleAsync(vehicle);
            // Only Model changes. The Id and Make must come back unchanged from the stored
            // vehicle.
            await SaveForm(v => v.Model = "Civic");

            await AppStart.Until(() => GarageViewModel().VehicleBag.Single().Model == "Civic");
            using var db = Database();
            var stored = db.Vehicles.Single();
            Assert.Equal((vehicle.Id, "Civic", "Honda"), (stored.Id, stored.Model, stored.Make));
        }

        [Fact]
        public async Task DeleteVehicle_TakesItOffTheGarage()
        {
            AppStart.Launch();
            var kept = await AddVehicle("Kept", "Honda", "ABC-123");
            var deleted = await AddVehicle("Sold", "Toyota", "XYZ-789");

            // The delete is awaited directly, so the bag and the table are checked with no wait.
            await GarageViewModel().DeleteVehicle(deleted);

            Assert.Equal(new[] { kept.Id }, GarageViewModel().VehicleBag.Select(v => v.Id));
            using var db = Database();
            // The row stays in the table with IsDeleted set.
            Assert.True(db.Vehicles.Single(v => v.Id == deleted.Id).IsDeleted);
        }

        [Fact]
        public async Task SetPrimaryVehicle_LeavesOnlyThatOnePrimary()
        {
            AppStart.Launch();
            var first = await AddVehicle("First", "Honda", "ABC-123");
            await GarageViewModel().GoToVehicleAsync(first);
            // First is made primary before Second is added, so there is a primary for Second to
            // take over.
            await SaveForm(v => v.IsPrimaryVehicle = true);
            var second = await AddVehicle("Second", "Toyota", "XYZ-789");

            await GarageViewModel().GoToVehicleAsync(second);
            await SaveForm(v => v.IsPrimaryVehicle = true);

            await AppStart.Until(() => GarageViewModel().VehicleBag.Single(v => v.IsPrimaryVehicle).Id == second.Id);
            using var db = Database();
            // Exactly one primary row must remain; saving Second as primary leaves First not
            // primary.
            Assert.Equal(new[] { second.Id }, db.Vehicles.Where(v => v.IsPrimaryVehicle).Select(v => v.Id).ToArray());
        }

        [Fact]
        public async Task SaveVehicle_WithoutMakeOrPlate_IsRefusedWithItsAlert()
        {
            AppStart.Launch();
            var form = new AddVehiclePage();
            await Garage().Navigation.PushAsync(form);
            var viewModel = (AddVehiclePageViewModel)form.BindingContext;
            Page.Alerts.Clear();

            viewModel.Vehicle.Make = "Honda";
            // The first save has only a make and the second only a plate. Each must be refused
            // with the same alert.
            viewModel.SaveCommand.Execute(null);
            viewModel.Vehicle.Make = "";
            viewModel.Vehicle.LicensePlate = "ABC-123";
            viewModel.SaveCommand.Execute(null);

            await AppStart.Until(() => Page.Alerts.Count == 2);
            // Both alerts are compared verbatim against one text.
            Assert.All(Page.Alerts, a => Assert.Equal("Märke och registeringsnummer måste anges!", a));
            // The form stays on the garage's stack after a refusal.
            Assert.Contains(form, Garage().Navigation.NavigationStack);
            using var db = Database();
            Assert.Empty(db.Vehicles);
        }
    }
}
