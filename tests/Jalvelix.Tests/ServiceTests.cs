/*
 * Drives the scheduled-service screens through their controls, the way a person would, and then
 * checks the service list, its past-due state and the stored rows. Each test calls Launch first to
 * start the app and clear the recorded alerts and queued answers. Garage then adds matching
 * vehicles and shops. Schedule opens the add form from the expenses tab, fills it in, picks a shop
 * and a vehicle through their picker pages, and saves. It returns only once the form has closed
 * and the title is listed. Assertions read the service tab's view model and a fresh
 * DatabaseContext.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Both dates are relative to today, so they keep their meaning on any run. PastDate (10
        /// days back) is always past due, and AheadDate (30 days on) never is.
        /// </summary>
        static readonly DateTime PastDate = DateTime.Today.AddDays(-10);
        static readonly DateTime AheadDate = DateTime.Today.AddDays(30);

        /// <summary>
        /// The main page is a NavigationPage, and the tabbed page is the first page on its stack.
        /// Every tab lookup in this class starts here.
        /// </summary>
        static JalvelixTabbedPage Tabs() => (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];

        /// <summary>The service tab, which the person opens.</summary>
        static DiffableScheduledServicePage ServicePage()
            => (DiffableScheduledServicePage)(Tabs().CurrentPage = Tabs().Children.OfType<DiffableScheduledServicePage>().Single());

        /// <summary>
        /// Goes through ServicePage, so each call also makes the service tab the current tab.
        /// </summary>
        static DiffableScheduledServiceViewModel Services() => (DiffableScheduledServiceViewModel)ServicePage().BindingContext;

        /// <summary>
        /// Returns null when no row has the title. The tests rely on this to wait for a row to
        /// appear or to disappear. It throws if two rows share a title, so titles must be unique
        /// within a test.
        /// </summary>
        static ScheduledServiceItem Listed(string title) => Services().ServiceBag.SingleOrDefault(s => s.Title == title);

        /// <summary>
        /// Each call gives a new context, which the caller disposes with using. Reading through it
        /// shows what the app has saved.
        /// </summary>
        static DatabaseContext Database() => new DatabaseContext();

        static void Launch()
        {
            AppStart.Launch();
            // Clearing both queues keeps alerts from the launch, or answers left by another test,
            // from being counted or used here.
            Page.Alerts.Clear();
            Page.Answers.Clear();
        }

        /// <summary>The vehicles and shops that the pickers offer.</summary>
        static async Task Garage(params string[] names)
        {
            foreach (var name in names)
            {
                // Each name gives a vehicle whose Name and LicensePlate are that name. It also
                // gives a shop named after it with " Shop" appended. For example, Garage("Daily",
                // "Truck") adds the vehicles "Daily" and "Truck" and the shops "Daily Shop" and
                // "Truck Shop".
                await ServiceContainer.Resolve<IVehicleAgent>().AddVehicleAsync(new Vehicle { Id = Guid.NewGuid(), Name = name, Make = "Honda", LicensePlate = name });
                await ServiceContainer.Resolve<IShopAgent>().AddShopAsync(new Shop { Id = Guid.NewGuid(), Name = name + " Shop", City = "Boston" });
            }
        }

        /// <summary>The service form in add mode, as the expenses tab's type chooser opens it (Service): modally, in a navigation page of its own.</summary>
        static AddServicePage2 OpenForm()
        {
            var expenses = Tabs().Children.OfType<ExpensePage>().Single();
            Tabs().CurrentPage = expenses;
            var types = expenses.FindByName<ListView>("ExpenseTypeListView");
            // Selecting the "Service" option is what opens the form. Single throws unless the list
            // has exactly one option with that name.
            types.SelectedItem = types.ItemsSource.Cast<OptionItemType>().Single(t => t.Name == "Service");
            // The modal is read at once, without waiting, so the form must already be on the modal
            // stack when the selection returns.
            return (AddServicePage2)((NavigationPage)Application.Current.ModalStack.Last()).CurrentPage;
        }

        static AddScheduledServiceViewModel Form(AddServicePage2 form) => (AddScheduledServiceViewModel)form.BindingContext;

        /// <summary>On the form, the person taps the button of a picker and taps the row of the item in its list.</summary>
        static async Task<T> Pick<T>(AddServicePage2 form, string button, string list, Func<T, bool> row)
        {
            // The picker page is pushed onto the form's own navigation stack, so it is the last
            // page there.
            form.FindByName<Button>(button).SendClicked();
            var picker = form.Navigation.NavigationStack.Last();
            var rows = picker.FindByName<ListView>(list);
            // The list may not be loaded yet, and its ItemsSource may still be null. Hence the
            // null-conditional and the == true, which treat both cases as not ready.
            await AppStart.Until(() => rows.ItemsSource?.Cast<T>().Any(row) == true);
            var picked = rows.ItemsSource.Cast<T>().First(row);
            // Tapping the row is what closes the picker. The next wait holds until the form is
            // back on top.
            rows.SendItemTapped(picked);
            await AppStart.Until(() => form.Navigation.NavigationStack.Last() == form);
            // The picked item is returned so that callers can compare its Id with what the form
            // received.
            return picked;
        }

        /// <summary>
        /// Wrappers that name the button and list for each picker. Rows are matched by their
        /// display name, such as "Daily Shop" or "Daily".
        /// </summary>
        static Task<ShopItem> PickShop(AddServicePage2 form, string name) => Pick<ShopItem>(form, "ShopButton", "ShopsListView", s => s.Name == name);

        static Task<VehicleItem> PickVehicle(AddServicePage2 form, string name) => Pick<VehicleItem>(form, "VehicleButton", "VehiclesListView", v => v.Name == name);

        /// <summary>Fills in the form as a person types and picks, and taps its Save button.</summary>
        static async Task Schedule(string title, DateTime date, string shop, string vehicle)
        {
            var form = OpenForm();
            form.FindByName<Entry>("TitleEntry").Text = title;
            // No description is entered here. Only the title, date, shop and vehicle are filled
            // in.
            form.FindByName<DatePicker>("ServiceDatePicker").Date = date;
            await PickShop(form, shop);
            await PickVehicle(form, vehicle);
            form.FindByName<Button>("SaveButton").SendClicked();
            // An empty modal stack means the save was accepted and the form closed. A refused save
            // would keep this waiting.
            await AppStart.Until(() => !form.Navigation.ModalStack.Any());
            // The list can refresh after the form closes, so the test waits for the row itself.
            await AppStart.Until(() => Listed(title) != null);
        }

        [Fact]
        public async Task ScheduleServices_ShowUnderPastDueAndUpcoming_WithThePastDueCount_AndInTheDatabase()
        {
            Launch();
            await Garage("Daily", "Truck");

            await Schedule("Oil change", PastDate, "Daily Shop", "Daily");
            await Schedule("Tires", AheadDate, "Truck Shop", "Truck");

            // No alert means that neither save was refused.
            Assert.Empty(Page.Alerts);
            Assert.True(Listed("Oil change").IsPastDue);
            Assert.False(Listed("Tires").IsPastDue);
            Assert.Equal(("Truck Shop", "Truck"), (Listed("Tires").ShopName, Listed("Tires").VehicleName));
            // Exactly one of the two services, the one due on PastDate, is past due, which gives
            // the count of 1.
            Assert.Equal("1 Service Past Due", Services().Services.PastDueMessage);
            using var db = Database();
            // Ordering by due date puts "Oil change" (PastDate) before "Tires" (AheadDate). The
            // shop and vehicle names are read through the navigation properties to check the links
            // that were stored.
            var stored = db.ScheduledServices.OrderBy(s => s.ServiceDueDate).Select(s => new { s.Title, s.ServiceDueDate, Shop = s.Shop.Name, Vehicle = s.Vehicle.Name }).ToList();
            Assert.Equal(new[] { ("Oil change", PastDate, "Daily Shop", "Daily"), ("Tires", AheadDate, "Truck Shop", "Truck") }, stored.Select(s => (s.Title, s.ServiceDueDate, s.Shop, s.Vehicle)));
        }

        [Fact]
        public async Task SelectShop_HandsThePickedShopBackToTheForm()
        {
            Launch();
            await Garage("Daily", "Truck");
            var form = OpenForm();

            var picked = await PickShop(form, "Truck Shop");

            // The form's view model gets the picked shop itself (same Id) and shows its name. The
            // picker is also gone from the form's stack.
            Assert.Equal(picked.Id, Form(form).Shop.Id);
            Assert.Equal("Truck Shop", Form(form).ShopName);
            Assert.DoesNotContain(form.Navigation.NavigationStack, p => p is SelectShopPage);
        }

        [Fact]
        public async Task SelectVehicle_HandsThePickedVehicleBackToTheForm()
        {
            Launch();
            await Garage("Daily", "Truck");
            var form = OpenForm();

            var picked = await PickVehicle(form, "Truck");

            // Same check as for the shop picker, against the vehicle fields of the form's view
            // model.
            Assert.Equal(picked.Id, Form(form).Vehicle.Id);
            Assert.Equal("Truck", Form(form).VehicleName);
            Assert.DoesNotContain(form.Navigation.NavigationStack, p => p is SelectVehiclePage);
        }

        [Fact]
        public async Task Description_TypedOnTheDescriptionPage_ComesBackToTheForm_AndIsSaved()
        {
            Launch();
            await Garage("Daily");
            var form = OpenForm();
            form.FindByName<Entry>("TitleEntry").Text = "Oil change";
            await PickShop(form, "Daily Shop");
            await PickVehicle(form, "Daily");

            // The description button pushes a DescriptionPage onto the form's stack. The editor
            // text is typed there, and the page is then popped to return to the form.
            form.FindByName<Button>("DescriptionButton").SendClicked();
            ((DescriptionPage)form.Navigation.NavigationStack.Last()).FindByName<Editor>("DescriptionEditor").Text = "Synthetic oil";
            await form.Navigation.PopAsync();
            form.FindByName<Button>("SaveButton").SendClicked();

            // The description has to reach both the listed item and the stored row. This shows it
            // was handed back to the form before the save.
            await AppStart.Until(() => Listed("Oil change") != null);
            Assert.Equal("Synthetic oil", Listed("Oil change").Description);
            using var db = Database();
            Assert.Equal("Synthetic oil", db.ScheduledServices.Single().Description);
        }

        [Fact]
        public async Task ScheduleService_WithoutATitle_IsRefusedWithItsAlert()
        {
            Launch();
            await Garage("Daily");
            var form = OpenForm();
            await PickShop(form, "Daily Shop");
            await PickVehicle(form, "Daily");

            form.FindByName<Button>("SaveButton").SendClicked();

            // Saving with an empty title raises exactly one alert.
            await AppStart.Until(() => Page.Alerts.Count == 1);
            Assert.Equal("Title is required", Page.Alerts.Single());
            // The form is still the only modal, so it stayed open, and nothing was written.
            Assert.Single(form.Navigation.ModalStack);
            using var db = Database();
            Assert.Empty(db.ScheduledServices);
        }

        [Fact]
        public async Task EditService_ItsDateAhead_MovesItFromPastDueToUpcoming()
        {
            Launch();
            await Garage("Daily");
            await Schedule("Oil change", PastDate, "Daily Shop", "Daily");
            await Schedule("Tires", AheadDate, "Daily Shop", "Daily");

            // Tapping a listed row opens the same form modally, filled from that service. The
            // title check confirms it is in edit mode.
            ServicePage().FindByName<ListView>("ServiceListView").SendItemTapped(Listed("Oil change"));
            await AppStart.Until(() => Application.Current.ModalStack.Any());
            var form = (AddServicePage2)((NavigationPage)Application.Current.ModalStack.Last()).CurrentPage;
            Assert.Equal("Oil change", form.FindByName<Entry>("TitleEntry").Text);
            // AheadDate plus 5 days is in the future, so the edited service is no longer past due.
            form.FindByName<DatePicker>("ServiceDatePicker").Date = AheadDate.AddDays(5);
            form.FindByName<Button>("SaveButton").SendClicked();

            await AppStart.Until(() => Listed("Oil change")?.IsPastDue == false);
            // With no past-due service left, the message becomes null rather than a count of 0.
            Assert.Null(Services().Services.PastDueMessage);
            using var db = Database();
            // There are still two rows, with the new date in place of PastDate. So the edit
            // changed the existing row and did not add a new one.
            Assert.Equal(new[] { AheadDate, AheadDate.AddDays(5) }, db.ScheduledServices.OrderBy(s => s.ServiceDueDate).Select(s => s.ServiceDueDate));
        }

        [Fact]
        public async Task DeleteService_Confirmed_TakesItOffTheList()
        {
            Launch();
            await Garage("Daily");
            await Schedule("Oil change", PastDate, "Daily Shop", "Daily");
            await Schedule("Tires", AheadDate, "Daily Shop", "Daily");
            var deleted = Listed("Tires");

            // The answer is queued before the tap, so the confirmation alert finds "Delete"
            // waiting when it reads Page.Answers.
            Page.Answers.Enqueue("Delete");
            // Invokes the row's "Delete" context action on the chosen item.
            AppStart.TapRowAction(ServicePage().FindByName<ListView>("ServiceListView"), deleted, "Delete");

            await AppStart.Until(() => Listed("Tires") == null);
            Assert.Equal("Are you sure you want to delete this scheduled service?", Page.Alerts.Single());
            Assert.Equal(new[] { "Oil change" }, Services().ServiceBag.Select(s => s.Title));
            using var db = Database();
            // The row stays in the table with IsDeleted set, and the list hides it.
            Assert.True(db.ScheduledServices.Single(s => s.Id == deleted.Id).IsDeleted);
        }

        [Fact]
        public async Task DeleteService_Cancelled_KeepsIt()
        {
            Launch();
            await Garage("Daily");
            await Schedule("Tires", AheadDate, "Daily Shop", "Daily");

            // Nothing is queued in Page.Answers, so the confirmation does not get the "Delete"
            // answer. The service stays both listed and stored.
            AppStart.TapRowAction(ServicePage().FindByName<ListView>("ServiceListView"), Listed("Tires"), "Delete");

            await AppStart.Until(() => Page.Alerts.Count == 1);
            Assert.NotNull(Listed("Tires"));
            using var db = Database();
            Assert.False(db.ScheduledServices.Single().IsDeleted);
        }

        [Fact]
        public async Task FilterServices_PastDue_ShowsThePastDueOnly_ThenTheFilterCloses()
        {
            Launch();
            await Garage("Daily");
            await Schedule("Oil change", PastDate, "Daily Shop", "Daily");
            await Schedule("Tires", AheadDate, "Daily Shop", "Daily");
            // The filter page shares the service tab's view model and is pushed onto that tab's
            // stack. That is why toggling a filter changes Services().ServiceBag.
            var filter = new ScheduledServiceFilterPage(Services());
            await ServicePage().Navigation.PushAsync(filter);

            var rows = filter.FindByName<ListView>("ListView_TableView");
            // Finds the cell bound to the "Past Due" category. Toggling the Switch inside its
            // ViewCell's StackLayout turns that filter on.
            var pastDue = rows.Cells.Single(c => ((Category)c.BindingContext).Name == "Past Due");
            ((StackLayout)((ViewCell)pastDue).View).Children.OfType<Switch>().Single().IsToggled = true;

            await AppStart.Until(() => Services().ServiceBag.Count == 1);
            Assert.Equal("Oil change", Services().ServiceBag.Single().Title);
            // The filter narrows the list to the past-due service and shows its label. Tapping
            // Close pops the filter page.
            Assert.Equal("Past Due", Services().Services.ServiceFilterTypeLabelValue);
            filter.FindByName<Button>("CloseButton").SendClicked();
            await AppStart.Until(() => !ServicePage().Navigation.NavigationStack.Contains(filter));
        }

        [Fact]
        public async Task ServicesOfAVehicle_PickedInTheVehiclePicker_ShowAlone()
        {
            Launch();
            await Garage("Daily", "Truck");
            await Schedule("Oil change", PastDate, "Daily Shop", "Daily");
            await Schedule("Tires", AheadDate, "Truck Shop", "Truck");
            var picker = ServicePage().FindByName<Picker>("VehiclePicker");
            // Waits for the picker to list both vehicles from Garage before one is selected.
            await AppStart.Until(() => picker.ItemsSource.Count == 2);

            // Choosing a vehicle narrows the list to that vehicle's services. Here only "Tires" is
            // booked on "Truck".
            picker.SelectedItem = picker.ItemsSource.Cast<VehicleItem>().Single(v => v.Name == "Truck");

            await AppStart.Until(() => Services().ServiceBag.Count == 1);
            Assert.Equal(("Tires", "Truck"), (Services().ServiceBag.Single().Title, Services().ServiceBag.Single().VehicleName));
        }
    }
}
