/*
 * Tests the shops tab. Shops are added through the shop form's view model, and they are edited or
 * deleted through the action sheet that a row tap opens. Results are checked against the tab's
 * list and against a fresh DatabaseContext. Tap queues its answers in Page.Answers before tapping,
 * so the action sheet and then the confirmation alert take them in order. SaveForm returns either
 * when the form leaves the stack or when an alert appears, so the tests can also assert on refused
 * saves. Deleted shops stay stored with IsDeleted set.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Controls;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class ShopTests
    {
        /// <summary>The shops tab, which the person opens.</summary>
        static ShopsPage Shops()
        {
            var root = (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];
            // Assigning CurrentPage makes the shops tab the current tab, and its value is the page
            // returned.
            return (ShopsPage)(root.CurrentPage = root.Children.OfType<ShopsPage>().Single());
        }

        static ShopsPageViewModel ShopsViewModel() => (ShopsPageViewModel)Shops().BindingContext;

        /// <summary>
        /// Single throws if the name is not listed. Callers first wait for the row to appear, as
        /// AddShop does.
        /// </summary>
        static ShopItem Listed(string name) => ShopsViewModel().ShopBag.Single(s => s.Name == name);

        static DatabaseContext Database() => new DatabaseContext();

        static void Launch()
        {
            AppStart.Launch();
            // Clearing both queues keeps earlier alerts from being counted and earlier answers
            // from being used.
            Page.Alerts.Clear();
            Page.Answers.Clear();
        }

        /// <summary>Fills in the shop form that is open and saves it.</summary>
        static async Task SaveForm(Action<ShopItem> input)
        {
            // The open form is whatever is last on the shops tab's stack. The cast fails if
            // another page is on top.
            var form = (AddShopPage)Shops().Navigation.NavigationStack.Last();
            var viewModel = (AddShopPageViewModel)form.BindingContext;
            // The input action changes the view model's Shop in place, the way typed fields would,
            // before the save.
            input(viewModel.Shop);
            viewModel.SaveCommand.Execute(null);
            // Waits for either outcome: the form closing on success, or an alert when the save is
            // refused.
            await AppStart.Until(() => !Shops().Navigation.NavigationStack.Contains(form) || Page.Alerts.Count > 0);
        }

        /// <summary>Adds a shop through the form in add mode (as AddMaintenancePage opens it).</summary>
        static async Task<ShopItem> AddShop(string name, string city, bool isPrimary = false)
        {
            // AddShopPage(false) is the add mode named in the summary above, pushed onto the shops
            // tab's stack.
            await Shops().Navigation.PushAsync(new AddShopPage(false));
            await SaveForm(s => { s.Name = name; s.City = city; s.IsPrimaryShop = isPrimary; });
            // The list may refresh after the form closes, so the test waits for the row before
            // reading it.
            await AppStart.Until(() => ShopsViewModel().ShopBag.Any(s => s.Name == name));
            return Listed(name);
        }

        /// <summary>A person's tap on the shop's row, then their answers to the action sheet and alerts.</summary>
        static void Tap(string name, params string[] answers)
        {
            // Answers are taken in queue order. For example, ("Delete", "Yes") chooses Delete on
            // the action sheet and then confirms.
            foreach (var answer in answers)
                Page.Answers.Enqueue(answer);
            Shops().FindByName<ShopsListView>("ShopsListView").SendItemTapped(Listed(name));
        }

        [Fact]
        public async Task AddShops_ShowInTheList_AndInTheDatabase()
        {
            Launch();

            await AddShop("Midas", "Boston");
            await AddShop("Jiffy", "Denver");

            Assert.Empty(Page.Alerts);
            // The list is sorted by name, so "Jiffy" comes first even though "Midas" was added
            // first.
            Assert.Equal(new[] { "Jiffy", "Midas" }, ShopsViewModel().ShopBag.Select(s => s.Name));
            Assert.Equal("Boston", Listed("Midas").City);
            using var db = Database();
            // Tuple literals cannot appear in an EF expression tree. So the query projects to an
            // anonymous type and builds the tuples in memory after AsEnumerable.
            Assert.Equal(new[] { ("Jiffy", "Denver"), ("Midas", "Boston") }, db.Shops.OrderBy(s => s.Name).Select(s => new { s.Name, s.City }).AsEnumerable().Select(s => (s.Name, s.City)));
        }

        [Fact]
        public async Task AddShop_WithATakenName_IsRefusedWithItsAlert()
        {
            Launch();
            await AddShop("Midas", "Boston");
            await AddShop("Jiffy", "Denver");
            var form = new AddShopPage(false);
            await Shops().Navigation.PushAsync(form);

            await SaveForm(s => { s.Name = "Midas"; s.City = "Austin"; });

            // A duplicate name raises exactly this alert, and the form stays open.
            Assert.Equal("Thier is already a shop with this name! Please change name to more distinctive name.", Assert.Single(Page.Alerts));
            Assert.Contains(form, Shops().Navigation.NavigationStack);
            using var db = Database();
            // The stored "Midas" keeps its city, and no third shop was stored.
            Assert.Equal("Boston", db.Shops.Single(s => s.Name == "Midas").City);
            Assert.Equal(2, db.Shops.Count());
        }

        [Fact]
        public async Task EditShop_FromItsActionSheet_ChangesIt()
        {
            Launch();
            var shop = await AddShop("Midas", "Boston");
            await AddShop("Jiffy", "Denver");

            Tap("Midas", "Edit");
            await AppStart.Until(() => Shops().Navigation.NavigationStack.Last() is AddShopPage);
            // Only the city changes, so the name and Id stay those of the first "Midas".
            await SaveForm(s => s.City = "Cambridge");

            await AppStart.Until(() => Listed("Midas").City == "Cambridge");
            Assert.Equal("Denver", Listed("Jiffy").City);
            using var db = Database();
            var stored = db.Shops.Single(s => s.Id == shop.Id);
            Assert.Equal(("Midas", "Cambridge"), (stored.Name, stored.City));

            Tap("Jiffy", "Edit");
            await AppStart.Until(() => Shops().Navigation.NavigationStack.Last() is AddShopPage);
            // Renaming "Jiffy" to the taken name "Midas" is refused with the duplicate-name alert.
            // The stored names stay as they were.
            await SaveForm(s => s.Name = "Midas");

            Assert.Contains("Thier is already a shop with this name! Please change name to more distinctive name.", Page.Alerts);
            Assert.Equal(new[] { "Jiffy", "Midas" }, db.Shops.OrderBy(s => s.Name).Select(s => s.Name));
        }

        [Fact]
        public async Task DeleteShop_ThatIsFree_TakesItOffTheList()
        {
            Launch();
            await AddShop("Midas", "Boston");
            var deleted = await AddShop("Jiffy", "Denver");

            // "Delete" chooses the action and "Yes" confirms it. "Jiffy" is used by nothing, so it
            // is removed.
            Tap("Jiffy", "Delete", "Yes");

            await AppStart.Until(() => ShopsViewModel().ShopBag.Select(s => s.Name).SequenceEqual(new[] { "Midas" }));
            using var db = Database();
            // The deleted shop stays stored with IsDeleted set, and the other shop is untouched.
            Assert.True(db.Shops.Single(s => s.Id == deleted.Id).IsDeleted);
            Assert.False(db.Shops.Single(s => s.Name == "Midas").IsDeleted);
        }

        [Fact]
        public async Task DeleteShop_ThatDocumentsUse_IsKeptWithItsAlert()
        {
            Launch();
            var used = await AddShop("Midas", "Boston");
            await AddShop("Jiffy", "Denver");
            // Stores a maintenance record at the shop "Midas", with one supporting document
            // attached to it, straight into the database. Its vehicle and expense are stored
            // alongside it.
            using (var db = Database())
            {
                var vehicle = new Vehicle { Id = Guid.NewGuid(), Name = "Daily" };
                var expense = new Expense { Id = Guid.NewGuid(), VehicleId = vehicle.Id };
                var maintenance = new Maintenance { Id = Guid.NewGuid(), Name = "Oil", VehicleId = vehicle.Id, ShopId = used.Id, ExpenseId = expense.Id };
                db.AddRange(vehicle, expense, maintenance, new SupportingDocument { Id = Guid.NewGuid(), Name = "Receipt", MaintenanceId = maintenance.Id });
                db.SaveChanges();
            }

            Tap("Midas", "Delete", "Yes");

            // Waits for two alerts, the last of which is the refusal. It names the count of 1 for
            // the one document stored above.
            await AppStart.Until(() => Page.Alerts.Count == 2);
            Assert.StartsWith("You sill have a 1 suporting document still registered to this shop!", Page.Alerts.Last());
            // Both shops stay listed, and the used shop is not marked deleted.
            Assert.Equal(2, ShopsViewModel().ShopBag.Count);
            using var check = Database();
            Assert.False(check.Shops.Single(s => s.Id == used.Id).IsDeleted);
        }

        [Fact]
        public async Task DeleteShop_TheLastOne_IsKeptWithItsAlert()
        {
            Launch();
            var shop = await AddShop("Midas", "Boston");

            Tap("Midas", "Delete", "Yes");

            // With only one shop, the delete is refused with this alert, and the shop stays both
            // listed and stored.
            await AppStart.Until(() => Page.Alerts.Count == 2);
            Assert.StartsWith("Thier has to be atleast one shop", Page.Alerts.Last());
            Assert.Single(ShopsViewModel().ShopBag);
            using var db = Database();
            Assert.False(db.Shops.Single(s => s.Id == shop.Id).IsDeleted);
        }

        [Fact]
        public async Task DeleteShop_TheDefaultOne_MovesTheDefaultToAnother()
        {
            Launch();
            // "Midas" is added as the primary shop, and "Jiffy" as an ordinary one.
            var deleted = await AddShop("Midas", "Boston", isPrimary: true);
            var other = await AddShop("Jiffy", "Denver");

            Tap("Midas", "Delete", "Yes");

            // Deleting the primary shop leaves one listed shop, and the primary flag moves to
            // "Jiffy". The database holds the same state.
            await AppStart.Until(() => ShopsViewModel().ShopBag.Count == 1 && Listed("Jiffy").IsPrimaryShop);
            using var db = Database();
            Assert.True(db.Shops.Single(s => s.Id == deleted.Id).IsDeleted);
            Assert.True(db.Shops.Single(s => s.Id == other.Id).IsPrimaryShop);
        }
    }
}
