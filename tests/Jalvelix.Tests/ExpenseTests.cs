/*
 * Drives fuel and expense entry through the app's pages. Vehicles are stored straight through the
 * resolved vehicle agent. Forms are opened modally or through the expenses tab's type chooser,
 * filled in through their named controls, and saved by clicking their Save buttons. Each test then
 * reads the fuel log or expenses view model and a new database context to check rows, totals, soft
 * deletes, vehicle filtering, validation alerts and search. Saves and reloads finish after the
 * click, so every dependent step waits with AppStart.Until, and AppStart.Launch must run first so
 * the tabbed page exists.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Jalvelix.iOS.Delegates;
using UIKit;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class ExpenseTests
    {
        static JalvelixTabbedPage Tabs() => (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];

        /// <summary>
        /// The fuel tab is found among the tabbed page's children by page type, so tab order does
        /// not matter. Single throws if there is not exactly one such page.
        /// </summary>
        static FuelPageViewModel FuelLog() => (FuelPageViewModel)Tabs().Children.OfType<FuelPage>().Single().BindingContext;

        static DatabaseContext Database() => new DatabaseContext();

        static async Task<Vehicle> AddVehicle(string name, bool isPrimary)
        {
            // A new Guid per call keeps vehicles distinct. The name doubles as the plate, so two
            // vehicles added with one name share a plate.
            var vehicle = new Vehicle { Id = Guid.NewGuid(), Name = name, Make = "Honda", LicensePlate = name, IsPrimaryVehicle = isPrimary };
            // Storing through the agent skips the garage form, so these tests do not depend on it.
            await ServiceContainer.Resolve<IVehicleAgent>().AddVehicleAsync(vehicle);
            return vehicle;
        }

        /// <summary>Opens a form as the app opens its forms: modally, in a navigation page of its own.</summary>
        static async Task<T> Open<T>(T form) where T : Page
        {
            // Wrapping the form in a NavigationPage gives it its own stack. The helpers that wait
            // for the modal stack to empty rely on this modal push.
            await Tabs().Navigation.PushModalAsync(new NavigationPage(form));
            return form;
        }

        /// <summary>Fills in the fuel form as a person types and taps its Save button.</summary>
        static async Task LogFuelStop(AddFuelPage form, Guid vehicleId, string station, string amount)
        {
            var viewModel = (AddFuelPageViewModel)form.BindingContext;
            // The vehicle list loads after the form opens, and Single would throw on an empty bag,
            // so the test waits for it first.
            await AppStart.Until(() => viewModel.VehicleBag.Count > 0);
            // The view model's Vehicle is set directly, as a picker choice would set it.
            viewModel.Vehicle = viewModel.VehicleBag.Single(v => v.Id == vehicleId);
            // Text typed into the named entries reaches the view model through their bindings, as
            // a person's typing would.
            form.FindByName<Entry>("StationNameFull").Text = station;
            form.FindByName<Entry>("Price").Text = amount;
            // SendClicked raises the button's Clicked event, which returns before any awaited work
            // in its handler. The save is therefore judged done when the modal stack empties.
            form.FindByName<Button>("SaveButton").SendClicked();
            // After Open, the form's navigation sees one modal page, and the stack empties only
            // when the form is dismissed.
            await AppStart.Until(() => !form.Navigation.ModalStack.Any());
        }

        static async Task<FuelPageViewModel> ShowFuelLog(int count)
        {
            Tabs().CurrentPage = Tabs().Children.OfType<FuelPage>().Single();
            // The log fills after its tab is shown, so this waits for the expected number of stops
            // before returning.
            await AppStart.Until(() => FuelLog().FuelBag.Count == count);
            return FuelLog();
        }

        [Fact]
        public async Task LogFuelStops_ShowInTheFuelLogWithTheirTotal_AndInTheDatabase()
        {
            AppStart.Launch();
            var vehicle = await AddVehicle("Daily", true);

            // Passing false opens the form for a new stop. The edit test passes true together with
            // the stop to change.
            await LogFuelStop(await Open(new AddFuelPage(false)), vehicle.Id, "Shell", "45.25");
            await LogFuelStop(await Open(new AddFuelPage(false)), vehicle.Id, "Esso", "40");

            var log = await ShowFuelLog(2);
            Assert.Equal(new[] { "Esso", "Shell" }, log.FuelBag.Select(e => e.StationName).OrderBy(s => s));
            // 45.25 + 40 = 85.25, which "Rp. {0:#,0.00}" renders as Rp. 85.25 with the current
            // culture's separators. The expected text is built with the same format, so it matches
            // under any culture.
            Assert.Equal(string.Format("Rp. {0:#,0.00}", 85.25m), log.TotalAmount);
            using var db = Database();
            // Every stored row must be a fuel expense of this vehicle. The enum is cast to int to
            // match the stored ExpenseType.
            Assert.All(db.Expenses, e => Assert.Equal(((int)ExpenseType.Fuel, vehicle.Id), (e.ExpenseType, e.VehicleId)));
            // The sum runs in memory after AsEnumerable, so LINQ to Objects totals the decimals
            // rather than the database.
            Assert.Equal(85.25m, db.Expenses.AsEnumerable().Sum(e => e.Amount));
        }

        [Fact]
        public async Task EditFuelStop_ChangesItInTheLog_AndInTheDatabase()
        {
            AppStart.Launch();
            var vehicle = await AddVehicle("Daily", true);
            await LogFuelStop(await Open(new AddFuelPage(false)), vehicle.Id, "Shell", "45");
            // The stop read back from the log supplies the Id the edit must keep.
            var stop = (await ShowFuelLog(1)).FuelBag.Single();

            // Passing true with the stop opens the form in edit mode, filled from that stop.
            var form = await Open(new AddFuelPage(true, stop));
            form.FindByName<Entry>("Price").Text = "50";
            form.FindByName<Button>("SaveButton").SendClicked();

            // Nothing waits for the form to close. The wait is on the log showing the new amount
            // of 50.
            await AppStart.Until(() => FuelLog().FuelBag.SingleOrDefault()?.Amount == 50m);
            using var db = Database();
            var stored = db.Expenses.Single();
            // The same Id and the unchanged station show the row was updated in place.
            Assert.Equal((stop.Id, 50m, "Shell"), (stored.Id, stored.Amount, stored.StationName));
        }

        [Fact]
        public async Task DeleteFuelStop_AnsweredYes_TakesItOffTheLog()
        {
            AppStart.Launch();
            var vehicle = await AddVehicle("Daily", true);
            await LogFuelStop(await Open(new AddFuelPage(false)), vehicle.Id, "Shell", "45");
            await LogFuelStop(await Open(new AddFuelPage(false)), vehicle.Id, "Esso", "40");
            var log = await ShowFuelLog(2);
            var deleted = log.FuelBag.Single(e => e.StationName == "Esso");

            AppStart.TapRowAction(Tabs().Children.OfType<FuelPage>().Single().FindByName<ListView>("nativeListView"), deleted, "Delete");
            // The delete action pushes a confirm page onto the tabbed page's navigation stack, not
            // a modal one. The test waits for it before clicking its Delete button.
            await AppStart.Until(() => Tabs().Navigation.NavigationStack.LastOrDefault() is ConfirmToDeletePopupPage);
            ((ConfirmToDeletePopupPage)Tabs().Navigation.NavigationStack.Last()).FindByName<Button>("DeleteButton").SendClicked();

            await AppStart.Until(() => FuelLog().FuelBag.Count == 1);
            Assert.Equal("Shell", FuelLog().FuelBag.Single().StationName);
            // The confirm page must be gone once the delete has run.
            Assert.DoesNotContain(Tabs().Navigation.NavigationStack, p => p is ConfirmToDeletePopupPage);
            using var db = Database();
            // The row stays in the table with IsDeleted set; only the log stops showing it.
            Assert.True(db.Expenses.Single(e => e.Id == deleted.Id).IsDeleted);
        }

        [Fact]
        public async Task LogFuelStop_WithTheAmountEmpty_IsSavedWithNoAmount()
        {
            AppStart.Launch();
            var vehicle = await AddVehicle("Daily", true);

            // An empty amount string is the input under test.
            await LogFuelStop(await Open(new AddFuelPage(false)), vehicle.Id, "Shell", "");

            // The stop still shows in the log, with an amount of 0.
            Assert.Equal(0m, (await ShowFuelLog(1)).FuelBag.Single().Amount);
            using var db = Database();
            Assert.Equal(("Shell", 0m), (db.Expenses.Single().StationName, db.Expenses.Single().Amount));
        }

        [Fact]
        public async Task FuelLog_ShowsTheVehiclePickedInItsPicker()
        {
            AppStart.Launch();
            var daily = await AddVehicle("Daily", true);
            var other = await AddVehicle("Other", false);
            await LogFuelStop(await Open(new AddFuelPage(false)), daily.Id, "Shell", "45");
            await LogFuelStop(await Open(new AddFuelPage(false)), other.Id, "Esso", "40");
            // Each vehicle has one stop. The log is expected to show only one before any vehicle
            // is picked; Daily is the primary vehicle.
            var log = await ShowFuelLog(1);

            // Picking Other in the log's own vehicle property must reload the log with Other's
            // Esso stop.
            log.Vehicle = log.VehicleBag.Single(v => v.Id == other.Id);

            await AppStart.Until(() => FuelLog().FuelBag.SingleOrDefault()?.StationName == "Esso");
        }

        [Fact]
        public async Task SaveExpense_WithoutATypeAVehicleOrAStation_IsRefusedWithItsAlert()
        {
            AppStart.Launch();
            await AddVehicle("Daily", true);
            // The fuel form is pushed over the expense form, so both stay open. The final modal
            // stack count of 2 checks that neither closed.
            var expense = await Open(new AddExpensePage2(false));
            var fuel = await Open(new AddFuelPage(false));
            // Alerts are cleared after launching and opening, so only the four refused saves are
            // counted.
            Page.Alerts.Clear();

            // Each click is one refused save, in this order: an expense with no name, an expense
            // with a name but no vehicle, a fuel stop with nothing filled in, and a fuel stop with
            // a station but no vehicle. The expense form's binding context is cast to the fuel
            // form's view model type.
            expense.FindByName<Button>("SaveButton").SendClicked();
            ((AddFuelPageViewModel)expense.BindingContext).ExpenseItem.ExpenseName = "Parking";
            expense.FindByName<Button>("SaveButton").SendClicked();
            fuel.FindByName<Button>("SaveButton").SendClicked();
            fuel.FindByName<Entry>("StationNameFull").Text = "Shell";
            fuel.FindByName<Button>("SaveButton").SendClicked();

            await AppStart.Until(() => Page.Alerts.Count == 4);
            // The expected alerts follow the click order and are compared verbatim. The third is
            // what the fuel form shows while its station is empty.
            Assert.Equal(new[] { "Expense name is required", "Vehicle is required", "site type", "Vehicle is required" }, Page.Alerts);
            Assert.Equal(2, fuel.Navigation.ModalStack.Count);
            using var db = Database();
            // None of the refused saves may reach the table.
            Assert.Empty(db.Expenses);
        }

        static ExpensePageViewModel Expenses() => (ExpensePageViewModel)Tabs().Children.OfType<ExpensePage>().Single().BindingContext;

        /// <summary>On the expenses tab, the person taps the row of the type of the expense to add; its form opens.</summary>
        static T ChooseType<T>(string type) where T : Page
        {
            Tabs().CurrentPage = Tabs().Children.OfType<ExpensePage>().Single();
            var types = Tabs().Children.OfType<ExpensePage>().Single().FindByName<ListView>("ExpenseTypeListView");
            // The type is picked by its Name among the list's OptionItemType items, and setting
            // SelectedItem opens its form.
            types.SelectedItem = types.ItemsSource.Cast<OptionItemType>().Single(t => t.Name == type);
            // The form is read from the application's modal stack at once, inside the
            // NavigationPage it is opened in. The cast throws if the chosen type opens a different
            // page.
            return (T)((NavigationPage)Application.Current.ModalStack.Last()).CurrentPage;
        }

        [Fact]
        public async Task Expenses_OfTwoTypes_ShowWithTheirTotal_AddedThroughTheTypeChooser()
        {
            AppStart.Launch();
            var vehicle = await AddVehicle("Daily", true);

            // "Fuel / Energy" must match a type's Name exactly, or Single throws.
            await LogFuelStop(ChooseType<AddFuelPage>("Fuel / Energy"), vehicle.Id, "Shell", "45.25");
            var form = ChooseType<AddExpensePage2>("Extra Expense");
            var viewModel = (AddFuelPageViewModel)form.BindingContext;
            // The vehicle is chosen on a picker page pushed onto the form's own navigation stack,
            // as a person would choose it.
            form.FindByName<Button>("VehicleButton").SendClicked();
            var vehicles = ((SelectVehiclePage)form.Navigation.NavigationStack.Last()).FindByName<ListView>("VehiclesListView");
            // ItemsSource can be null before the list loads, so ?. with == true keeps the wait
            // going.
            await AppStart.Until(() => vehicles.ItemsSource?.Cast<VehicleItem>().Any() == true);
            // Single works because Daily is the only vehicle.
            vehicles.SendItemTapped(vehicles.ItemsSource.Cast<VehicleItem>().Single());
            // The tapped vehicle reaches the view model after the tap, so the test waits for
            // Vehicle to be set.
            await AppStart.Until(() => viewModel.Vehicle != null);
            // The expense type list holds ExpenseType values themselves, so the item tapped is the
            // enum value Parking.
            form.FindByName<Button>("DescriptionButton").SendClicked();
            ((SelectExpenseTypePage)form.Navigation.NavigationStack.Last()).FindByName<ListView>("ExpenseTypesListView").SendItemTapped(ExpenseType.Parking);
            viewModel.ExpenseItem.Amount = 12m;
            form.FindByName<Button>("SaveButton").SendClicked();
            await AppStart.Until(() => !form.Navigation.ModalStack.Any());

            await AppStart.Until(() => Expenses().ExpenseBag.Count == 2);
            // The types are sorted by their int values, so the check does not depend on list
            // order.
            Assert.Equal(new[] { (int)ExpenseType.Parking, (int)ExpenseType.Fuel }, Expenses().ExpenseBag.Select(e => e.ExpenseType).OrderBy(t => t));
            // 45.25 + 12 = 57.25. This tab's total is expected as plain decimal ToString, unlike
            // the fuel log's Rp. format.
            Assert.Equal(57.25m.ToString(), Expenses().TotalAmount);
            using var db = Database();
            // Filtering by vehicle in memory still gives 57.25, which shows both rows were stored
            // with the chosen vehicle.
            Assert.Equal(57.25m, db.Expenses.AsEnumerable().Where(e => e.VehicleId == vehicle.Id).Sum(e => e.Amount));
        }

        [Fact]
        public async Task EditExpense_FromTheExpensesList_ChangesIt()
        {
            AppStart.Launch();
            var vehicle = await AddVehicle("Daily", true);
            await LogFuelStop(ChooseType<AddFuelPage>("Fuel / Energy"), vehicle.Id, "Shell", "45");
            // The test waits first on the view model's bag and then on the ListView's ItemsSource,
            // so the row exists both in the view model and in the list bound to it.
            await AppStart.Until(() => Expenses().ExpenseBag.Count == 1);
            var page = Tabs().Children.OfType<ExpensePage>().Single();
            var list = page.FindByName<ListView>("FeedListView");
            await AppStart.Until(() => list.ItemsSource?.Cast<ExpenseItem>().Count() == 1);

            // Selecting the row opens the edit form at once; it is an AddExpensePage2 even for a
            // fuel expense.
            list.SelectedItem = list.ItemsSource.Cast<ExpenseItem>().Single();
            var form = (AddExpensePage2)((NavigationPage)Application.Current.ModalStack.Last()).CurrentPage;
            ((AddFuelPageViewModel)form.BindingContext).ExpenseItem.Amount = 50m;
            form.FindByName<Button>("SaveButton").SendClicked();

            await AppStart.Until(() => Expenses().ExpenseBag.SingleOrDefault()?.Amount == 50m);
            Assert.Equal(50m.ToString(), Expenses().TotalAmount);
            using var db = Database();
            // Type and station are unchanged, so editing from this list keeps the row a fuel
            // expense.
            Assert.Equal((50m, (int)ExpenseType.Fuel, "Shell"), (db.Expenses.Single().Amount, db.Expenses.Single().ExpenseType, db.Expenses.Single().StationName));
        }

        [Fact]
        public async Task SearchExpenses_ShowsThoseThatHoldTheText_AndCancelShowsAllAgain()
        {
            AppStart.Launch();
            var vehicle = await AddVehicle("Daily", true);
            await LogFuelStop(ChooseType<AddFuelPage>("Fuel / Energy"), vehicle.Id, "Shell", "45");
            await LogFuelStop(ChooseType<AddFuelPage>("Fuel / Energy"), vehicle.Id, "Esso", "40");
            await AppStart.Until(() => Expenses().ExpenseBag.Count == 2);
            // The controller starts Active, so the test can see cancel turn it off.
            var searchBar = new UISearchController { Active = true };
            // The delegate is built by hand over the expenses view model, the pairing the iOS
            // search bar uses.
            var search = new ExpenseSearchBarDelegate(searchBar, Expenses());

            // Lower-case "shell" is expected to match Shell, and the total to follow the filtered
            // list: 45.
            search.TextChanged(new UISearchBar(), "shell");
            await AppStart.Until(() => Expenses().ExpenseBag.Count == 1);
            Assert.Equal(("Shell", 45m.ToString()), (Expenses().ExpenseBag.Single().StationName, Expenses().TotalAmount));

            search.CancelButtonClicked(new UISearchBar());
            await AppStart.Until(() => Expenses().ExpenseBag.Count == 2);
            // Cancel must deactivate the controller the delegate was given.
            Assert.False(searchBar.Active);
        }
    }
}
