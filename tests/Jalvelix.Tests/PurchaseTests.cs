/*
 * Drives the in-app purchase pages of the root tab bar and checks what the app stores about
 * purchases. Restore fills the store's purchase list, presses Yes on the restore tab, waits for it
 * to finish and empties the list again. Tests can therefore restore a chosen set of purchases,
 * then read both the Purchases table and IPurchaseAgent.
 */
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Popups;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Plugin.InAppBilling;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class PurchaseTests
    {
        /// <summary>The navigation of the root page, whose tabs hold the purchase pages.</summary>
        static INavigation Navigation() => ((NavigationPage)Application.Current.MainPage).Stack[0].Navigation;

        /// <summary>The tab of the root page that the person opens.</summary>
        static T Tab<T>() where T : Page
        {
            var root = (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];
            // Setting CurrentPage selects the tab, and the assigned value is the page itself.
            // Single throws unless exactly one child is of that type.
            return (T)(root.CurrentPage = root.Children.OfType<T>().Single());
        }

        static DatabaseContext Database() => new DatabaseContext();

        /// <summary>What the page shows: the texts of its labels.</summary>
        static string[] Texts(ContentPage page) => ((StackLayout)page.Content).Children.OfType<Label>().Select(l => l.Text).ToArray();

        /// <summary>With the store holding the purchases given, runs the restore page's "Yes".</summary>
        static async Task Restore(params InAppBillingPurchase[] bought)
        {
            // The store's purchase list is shared by every test, so it is emptied before it is
            // filled and again after the restore.
            CrossInAppBilling.Current.Purchases.Clear();
            CrossInAppBilling.Current.Purchases.AddRange(bought);
            var restore = Tab<RestoreIAPPage>();

            restore.FindByName<Button>("YesButton").SendClicked();

            // The page is busy while it restores, and the wait ends once IsBusy is false.
            await AppStart.Until(() => !restore.IsBusy);
            CrossInAppBilling.Current.Purchases.Clear();
        }

        [Fact]
        public async Task ProductsPage_ListsTheAppsProducts_AndOpensOnesDescription()
        {
            AppStart.Launch();
            var products = Tab<InAppPurchasePage2>();
            var viewModel = (InAppPurchaseViewModel)products.BindingContext;

            // The products are listed in this order.
            Assert.Equal(new[] { "ThemePack", "PremiumPack" }, viewModel.IAPItemBag.Select(p => p.Name));

            var list = products.FindByName<ListView>("nativeListView");
            // Selecting an item pushes its description popup and then clears the selection, as the
            // last check shows.
            list.SelectedItem = viewModel.IAPItemBag.Single(p => p.Name == "PremiumPack");

            var description = Assert.IsType<IAPDescriptionPopupPage>(Navigation().NavigationStack.Last());
            // The popup's first label is the product name and the second its description.
            Assert.Equal("PremiumPack", Texts(description)[0]);
            Assert.StartsWith("Garrage App is of a one-time purchase", Texts(description)[1]);
            Assert.Null(list.SelectedItem);
        }

        [Fact]
        public async Task ReadyToPurchasePage_ShowsTheProductsDescription_AndGoesBackOnNo()
        {
            AppStart.Launch();
            var ready = new ReadyToPurchasePage(IAPProductType.ThemePack);
            await Navigation().PushAsync(ready);

            Assert.Equal(new[] { "Theme package needs purchase to take effect" }, Texts(ready));

            // No goes back to the root page without storing a purchase.
            ready.FindByName<Button>("NoButton").SendClicked();

            await AppStart.Until(() => Navigation().NavigationStack.Count == 1);
            using var db = Database();
            Assert.Empty(db.Purchases);
        }

        [Fact]
        public async Task Restore_WithNothingBought_StoresNothing()
        {
            AppStart.Launch();
            await Restore();

            using var db = Database();
            Assert.Empty(db.Purchases);
            // With nothing bought, both the table and the agent are empty.
            Assert.Empty(await ServiceContainer.Resolve<IPurchaseAgent>().GetPurchasesAsync());
        }

        [Fact]
        public async Task Restore_AfterPurchases_StoresThisAppsProductsOnce()
        {
            AppStart.Launch();
            // Two of the three product ids are this app's products. The third is left out of the
            // store.
            var bought = new[]
            {
                new InAppBillingPurchase { Id = "1000000001", ProductId = "PremiumPack" },
                new InAppBillingPurchase { Id = "1000000002", ProductId = "ThemePack" },
                new InAppBillingPurchase { Id = "1000000003", ProductId = "AnotherAppsProduct" }
            };
            await Restore(bought);
            // Restoring the same purchases twice checks that each is stored only once.
            await Restore(bought);

            using var db = Database();
            // Rows are ordered by PurchaseId, and PurchaseType holds the int value of the
            // product's enum.
            Assert.Equal(new[] { ("1000000001", "PremiumPack", (int?)IAPProductType.PremiumPack), ("1000000002", "ThemePack", (int?)IAPProductType.ThemePack) },
                db.Purchases.OrderBy(p => p.PurchaseId).AsEnumerable().Select(p => (p.PurchaseId, p.Name, p.PurchaseType)));
            // The agent finds a purchase by that int value.
            var premium = await ServiceContainer.Resolve<IPurchaseAgent>().GetPurchaseAsync((int)IAPProductType.PremiumPack);
            Assert.Equal("1000000001", premium.PurchaseId);
        }
    }
}
