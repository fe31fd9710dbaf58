/*
 * Exercises the maintenance records end to end through their pages and view models. Tests launch
 * the app and build a garage, a primary vehicle and its shops, through the maintenance form's own
 * buttons. They then add or edit records and compare the list, its currency-formatted total and
 * the rows stored in the database. Helpers reuse the MaintenancePage already on the navigation
 * stack or open it from the side menu, and they push forms onto its navigation. They wait with
 * AppStart.Until because saves and list reloads finish asynchronously. Alerts raised by pages
 * collect in Page.Alerts, which Launch empties.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Controls;
using Jalvelix.EF;
using Jalvelix.Enums;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.ViewModels;
using Microsoft.EntityFrameworkCore;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class MaintenanceTests
    {
        /// <summary>The maintenance tab, which the person opens.</summary>
        /// <summary>The maintenance records, which the person opens from the side menu.</summary>
        static MaintenancePage Maintenance()
            => ((NavigationPage)Application.Current.MainPage).Stack.OfType<MaintenancePage>().SingleOrDefault()
            ?? (MaintenancePage)AppStart.OpenFromMenu("MAINTENANCE RECORDS");

        static MaintenancePageViewModel MaintenanceViewModel() => (MaintenancePageViewModel)Maintenance().BindingContext;

        static Page Top() => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        /// <summary>
        /// Each call returns a new context that the caller disposes; opening one per check reads
        /// what is stored rather than entities tracked earlier.
        /// </summary>
        static DatabaseContext Database() => new DatabaseContext();

        static void Launch()
        {
            AppStart.Launch();
            // Alerts and Answers are static lists shared across tests; clearing them after launch
            // keeps startup or earlier output out of this test's counts.
            Page.Alerts.Clear();
            Page.Answers.Clear();
        }

        /// <summary>The maintenance form in add mode (nothing in the app opens it so), its pickers filled.</summary>
        static async Task<AddMaintenancePage> OpenForm(bool isEditMode = false, MaintenanceItem maintenance = null)
        {
            var form = new AddMaintenancePage(isEditMode, maintenance);
            await Maintenance().Navigation.PushAsync(form);
            // ShopBag is set once the form's view model has loaded its pickers; until then Enter
            // could not select a shop.
            await AppStart.Until(() => ((AddMaintenancePageViewModel)form.BindingContext).ShopBag != null);
            return form;
        }

        /// <summary>On the form that is open, the person taps a button that opens another form, fills it in and saves it.</summary>
        static async Task<Page> AddThroughFormButton<TViewModel>(string button, Action<TViewModel> input)
        {
            var form = (AddMaintenancePage)Top();
            form.FindByName<Button>(button).SendClicked();
            // Top is read right after the click, so the button is expected to have pushed the new
            // form before SendClicked returns.
            var opened = Top();
            var viewModel = (TViewModel)opened.BindingContext;
            input(viewModel);
            ((System.Windows.Input.ICommand)typeof(TViewModel).GetProperty("SaveCommand").GetValue(viewModel)).Execute(null);
            // The save is done once the opened form has left the root stack; Top then shows where
            // that form returned to, which callers assert.
            await AppStart.Until(() => !((NavigationPage)Application.Current.MainPage).Stack.Contains(opened));
            return Top();
        }

        /// <summary>Through the form's buttons: a primary vehicle (its form, as the garage's, goes back to the list) and the shops (the
        /// shop form goes back to the maintenance form); the person then leaves the form.</summary>
        static async Task Garage(string vehicle, params string[] shops)
        {
            await OpenForm();
            // The vehicle form returns to the tabbed root page, not to the maintenance form, so a
            // second form is opened below for the shops.
            Assert.IsType<JalvelixTabbedPage>(await AddThroughFormButton<AddVehiclePageViewModel>("RegisterVehicleButton",
                v => { v.Vehicle.Name = vehicle; v.Vehicle.Make = "Honda"; v.Vehicle.LicensePlate = "ABC-123"; v.Vehicle.IsPrimaryVehicle = true; }));
            var form = await OpenForm();
            foreach (var shop in shops)
                Assert.Same(form, await AddThroughFormButton<AddShopPageViewModel>("RegisterShopButton", v => v.Shop.Name = shop));
            // The form is left without saving; records are added later through fresh forms.
            await Maintenance().Navigation.PopAsync();
        }

        /// <summary>What the person enters on the form: the service, its price, the shop picked.</summary>
        static void Enter(AddMaintenancePage form, string service, string price, string shop)
        {
            var viewModel = (AddMaintenancePageViewModel)form.BindingContext;
            form.FindByName<Entry>("ServiceEntry").Text = service;
            form.FindByName<Entry>("Price").Text = price;
            // A null shop leaves the picker untouched, for an edit that keeps the record's shop or
            // for a form with no garage.
            if (shop != null)
                form.FindByName<Picker>("ShopPicker").SelectedItem = viewModel.ShopBag.Single(s => s.Name == shop);
        }

        static async Task Save(AddMaintenancePage form)
        {
            ((AddMaintenancePageViewModel)form.BindingContext).SaveCommand.Execute(null);
            // Waits for either outcome: an accepted save pops the form, and a refused one raises
            // an alert and leaves it open.
            await AppStart.Until(() => !Maintenance().Navigation.NavigationStack.Contains(form) || Page.Alerts.Count > 0);
        }

        static async Task AddRecord(string service, string price, string shop)
        {
            var form = await OpenForm();
            Enter(form, service, price, shop);
            await Save(form);
            // The list reloads after the save; waiting for the new name keeps later assertions
            // from reading the old list.
            await AppStart.Until(() => MaintenanceViewModel().MaintenanceBag.Any(m => m.Name == service));
        }

        [Fact]
        public async Task AddMaintenance_TwoRecords_ShowWithTheirTotal_AndInTheDatabase()
        {
            Launch();
            await Garage("Daily", "Midas", "Jiffy");

            await AddRecord("Oil change", "49.90", "Midas");
            await AddRecord("Brakes", "320", "Jiffy");

            // Each accepted save raises this alert once, so two records give a count of 2.
            Assert.Equal(2, Page.Alerts.Count(a => a == "Maintenance and supporting documents have been successfully updated"));
            var listed = MaintenanceViewModel().MaintenanceBag;
            Assert.Equal(("Midas", 49.90m), (listed.Single(m => m.Name == "Oil change").ShopName, listed.Single(m => m.Name == "Oil change").Cost));
            Assert.Equal("Jiffy", listed.Single(m => m.Name == "Brakes").ShopName);
            // Worked total: 49.90 + 320 = 369.90, formatted with the current culture's currency
            // format to match the view model's string.
            Assert.Equal(369.90m.ToString("c"), MaintenanceViewModel().TotalAmount);
            using var db = Database();
            // Ordering by Amount puts 49.90 before 320, a fixed order for the tuple comparison.
            var stored = db.Maintenances.Include(m => m.Shop).Include(m => m.Vehicle).Include(m => m.Expense).OrderBy(m => m.Amount).ToList();
            Assert.Equal(new[] { ("Oil change", "Midas", "Daily", 49.90m), ("Brakes", "Jiffy", "Daily", 320m) }, stored.Select(m => (m.Name, m.Shop.Name, m.Vehicle.Name, m.Amount)));
            // Each record has an expense of the Maintenance type for the same amount as the
            // record.
            Assert.All(stored, m => Assert.Equal(((int)ExpenseType.Maintenance, m.Amount), (m.Expense.ExpenseType, m.Expense.Amount)));
        }

        [Fact]
        public async Task WithICloudOn_TwoRecords_ShowOnTheSecondDevice_WithTheirAmountsAndTotal()
        {
            // The same new iCloud account is used by both launches below; Notify runs the sync
            // after the two saves, and the second launch must show both records.
            CloudKitTests.NewICloudAccount();
            await CloudKitTests.LaunchWithICloud();
            AppStart.FinishIntro((AppWalkThru)Application.Current.MainPage);
            await Garage("Daily", "Midas");
            await AddRecord("Oil change", "49.90", "Midas");
            await AddRecord("Brakes", "320", "Midas");
            await CloudKitTests.Notify();

            await CloudKitTests.LaunchWithICloud();
            AppStart.FinishIntro((AppWalkThru)Application.Current.MainPage);

            await AppStart.Until(() => MaintenanceViewModel().MaintenanceBag.Count == 2);
            // Ordering by name puts Brakes first, whatever order the records arrive in.
            Assert.Equal(new[] { ("Brakes", 320m, "Midas"), ("Oil change", 49.90m, "Midas") }, MaintenanceViewModel().MaintenanceBag.OrderBy(m => m.Name).Select(m => (m.Name, m.Cost, m.ShopName)));
            Assert.Equal(369.90m.ToString("c"), MaintenanceViewModel().TotalAmount);
        }

        [Fact]
        public async Task EditMaintenance_FromTheList_ChangesIt()
        {
            Launch();
            await Garage("Daily", "Midas");
            await AddRecord("Oil change", "49.90", "Midas");
            await AddRecord("Brakes", "320", "Midas");

            // Selecting a row is what opens the form in edit mode for that record.
            Maintenance().FindByName<MaintenanceListView>("nativeListView").SelectedItem = MaintenanceViewModel().MaintenanceBag.Single(m => m.Name == "Brakes");
            await AppStart.Until(() => Top() is AddMaintenancePage);
            var form = (AddMaintenancePage)Top();
            // Shop is set once the edit form has loaded the record, so the record's values are in
            // place before the new ones are typed.
            await AppStart.Until(() => ((AddMaintenancePageViewModel)form.BindingContext).Shop != null);
            Enter(form, "Brakes and pads", "410", null);
            await Save(form);

            await AppStart.Until(() => MaintenanceViewModel().MaintenanceBag.Any(m => m.Name == "Brakes and pads"));
            // Worked total after the edit: 49.90 + 410 = 459.90; the old 320 no longer counts.
            Assert.Equal(459.90m.ToString("c"), MaintenanceViewModel().TotalAmount);
            using var db = Database();
            var edited = db.Maintenances.Include(m => m.Expense).Include(m => m.Shop).Single(m => m.Name == "Brakes and pads");
            Assert.Equal((410m, 410m, "Midas"), (edited.Amount, edited.Expense.Amount, edited.Shop.Name));
            // Still two rows, so the edit updated the record rather than adding one.
            Assert.Equal(2, db.Maintenances.Count());
        }

        [Fact]
        public async Task Notes_TypedOnTheDescriptionPage_ComeBackToTheForm_AndAreSaved()
        {
            Launch();
            await Garage("Daily", "Midas");
            var form = await OpenForm();
            Enter(form, "Oil change", "49.90", "Midas");

            form.FindByName<Button>("DescriptionButton").SendClicked();
            var notes = (DescriptionPage)Top();
            notes.FindByName<Editor>("DescriptionEditor").Text = "Filter changed too";
            // Popping the description page is what hands the typed text back to the form, where
            // the next line reads it.
            await Maintenance().Navigation.PopAsync();

            Assert.Equal("Filter changed too", ((AddMaintenancePageViewModel)form.BindingContext).Content);
            await Save(form);
            using var db = Database();
            Assert.Equal("Filter changed too", db.Maintenances.Single().Description);
        }

        [Fact]
        public async Task AddMaintenance_WithoutAService_IsRefusedWithItsAlert()
        {
            Launch();
            await Garage("Daily", "Midas");
            var form = await OpenForm();

            Enter(form, "", "49.90", "Midas");
            await Save(form);

            // An empty service name is refused with one alert, the form stays on the stack and
            // nothing is stored.
            Assert.Equal("Maintenance name is required", Assert.Single(Page.Alerts));
            Assert.Contains(form, Maintenance().Navigation.NavigationStack);
            using var db = Database();
            Assert.Empty(db.Maintenances);
        }

        [Fact]
        public async Task AddMaintenance_WithoutAVehicle_IsRefusedWithItsAlert()
        {
            Launch();
            // No Garage call, so no vehicle has been registered when the form is saved.
            var form = await OpenForm();

            Enter(form, "Oil change", "49.90", null);
            await Save(form);

            Assert.Equal("Vehicle is required", Assert.Single(Page.Alerts));
            using var db = Database();
            Assert.Empty(db.Maintenances);
        }
    }
}
