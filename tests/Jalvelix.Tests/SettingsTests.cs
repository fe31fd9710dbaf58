/*
 * Exercises the side menu, the settings rows, the default shop and document, the theme and
 * language pages, and help, through their controls and view models. Tab selects a tab by page
 * type. OpenFromMenu opens a page by its menu title and leaves it on the root navigation stack.
 * AddShop saves a shop through the shop form's command, so that the pickers have shops to offer.
 * Several tests call AppStart.Restart after saving and then check that the choice is still there,
 * both in the reopened pages and in a fresh DatabaseContext.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Controls;
using Jalvelix.EF;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Pages.Theme;
using Jalvelix.Templates;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class SettingsTests
    {
        static NavigationPage Root() => (NavigationPage)Application.Current.MainPage;

        /// <summary>
        /// The tabbed page is the first page on the root NavigationPage's stack.
        /// </summary>
        static JalvelixTabbedPage Tabs() => (JalvelixTabbedPage)Root().Stack[0];

        /// <summary>The tab of the page, which the person opens.</summary>
        static T Tab<T>() where T : Page
        {
            var tabs = Tabs();
            // The assignment makes the page the current tab and also yields it for the cast.
            // Single throws if the tab is missing or appears twice.
            return (T)(tabs.CurrentPage = tabs.Children.OfType<T>().Single());
        }

        /// <summary>
        /// AppStart.OpenFromMenu returns the page synchronously. It is wrapped in a finished task
        /// so that call sites can await it like the other steps.
        /// </summary>
        static Task<Page> OpenFromMenu(string title) => Task.FromResult(AppStart.OpenFromMenu(title));

        static async Task<SettingsPageViewModel> OpenSettings()
        {
            // Fails if the menu opens some other page for "SETTINGS".
            var settings = (SettingsPage)await OpenFromMenu("SETTINGS");
            return (SettingsPageViewModel)settings.BindingContext;
        }

        /// <summary>Adds a shop through the shop form in add mode.</summary>
        static async Task AddShop(string name)
        {
            var form = new AddShopPage(false);
            await Root().PushAsync(form);
            var viewModel = (AddShopPageViewModel)form.BindingContext;
            // Only the name is set, and the save goes through SaveCommand directly.
            viewModel.Shop.Name = name;
            viewModel.SaveCommand.Execute(null);
            // The form leaving the root stack is how a successful save shows. A refused save would
            // keep this waiting.
            await AppStart.Until(() => !Root().Stack.Contains(form));
        }

        [Fact]
        public async Task Menu_OpensEachPageItNames()
        {
            AppStart.Launch();

            // Each menu title opens its own page type. The info page's description starts with the
            // welcome text.
            Assert.IsType<MaintenancePage>(await OpenFromMenu("MAINTENANCE RECORDS"));
            Assert.IsType<GaragePage>(await OpenFromMenu("VEHICLES"));
            var information = Assert.IsType<InformationPage>(await OpenFromMenu("INFO"));
            Assert.StartsWith("Welcome to Jalvelix", information.FindByName<Label>("Description").Text);
            Assert.IsType<SettingsPage>(await OpenFromMenu("SETTINGS"));
            // The menu lists exactly these four titles, in this order.
            Assert.Equal(new[] { "MAINTENANCE RECORDS", "VEHICLES", "INFO", "SETTINGS" }, ((MainMenuViewModel)Tab<MenuPage>().BindingContext).MenuBag.Select(e => e.Title));
        }

        [Fact]
        public async Task Settings_ShowICloudSyncOff_ThenOnAfterTheIntrosSwitch()
        {
            AppStart.Launch();
            var settings = await OpenSettings();
            // The iCloud switch is found inside the ICloudSettingItemTemplate among the settings
            // page's content, not in the settings list.
            var cloudKitSwitch = ((StackLayout)((SettingsPage)Root().CurrentPage).Content).Children.OfType<ICloudSettingItemTemplate>().Single().FindByName<Switch>("CloudKitSyncSwitch");

            // The settings list has these four rows, in this order. Later tests reach rows by
            // these names, and by index 1 for "Select Default Shop".
            Assert.Equal(new[] { "Default Shop", "Select Default Shop", "Default Document", "Select Default Supporting Document" }, settings.SettingsItemsBag.Select(r => r.Name));
            Assert.False(settings.IsCloudKitSync);
            Assert.False(cloudKitSwitch.IsToggled);

            // Relaunches with the intro left open, so the main page is the walkthrough. There,
            // tapping the enable button before finishing the intro turns sync on.
            AppStart.Launch(finishIntro: false);
            var intro = (AppWalkThru)Application.Current.MainPage;
            intro.FindByName<Button>("EnableCloudKitButton").SendClicked();
            AppStart.FinishIntro(intro);
            settings = await OpenSettings();

            // Only the view model is checked after the intro, and the test waits because the
            // setting can arrive after the page opens.
            await AppStart.Until(() => settings.IsCloudKitSync);
        }

        [Fact]
        public async Task SettingsRowTap_OpensTheTermsOfUse()
        {
            AppStart.Launch();
            var settings = await OpenSettings();

            ((SettingsPage)Root().CurrentPage).FindByName<ModernListView>("OverviewListView").SendItemTapped(settings.SettingsItemsBag[0]);

            Assert.IsType<TermsOfUsePage>(Root().CurrentPage);
        }

        [Fact]
        public async Task DefaultShop_Picked_IsKept()
        {
            AppStart.Launch();
            await AddShop("Midas");
            await AddShop("Jiffy");
            var settings = await OpenSettings();
            var row = settings.SettingsItemsBag.Single(r => r.Name == "Select Default Shop");

            // Runs the row's command with the row as its parameter, the same way the tests below
            // reach the other rows. It pushes the shop picker onto the root stack.
            row.Command.Execute(row);
            var picker = Assert.IsType<SelectShopPage>(Root().CurrentPage);
            var shops = (SelectShopPageViewModel)picker.BindingContext;
            await AppStart.Until(() => shops.ShopBag.Count == 2);
            // Tapping a shop closes the picker at once: the next line checks without waiting. The
            // primary flag is written later, which is why the database check waits.
            picker.FindByName<ListView>("ShopsListView").SendItemTapped(shops.ShopBag.Single(s => s.Name == "Jiffy"));

            Assert.IsType<SettingsPage>(Root().CurrentPage);
            await AppStart.Until(() => new DatabaseContext().Shops.Single(s => s.Name == "Jiffy").IsPrimaryShop);
            using (var db = new DatabaseContext())
                Assert.Equal(new[] { "Jiffy" }, db.Shops.Where(s => s.IsPrimaryShop).Select(s => s.Name));
            settings = await OpenSettings();
            // The choice still shows on a freshly opened settings page, in row 1 ("Select Default
            // Shop").
            await AppStart.Until(() => settings.SettingsItemsBag[1].ChoosenOption == "Jiffy");
        }

        [Fact]
        public async Task DefaultDocument_AttachedThroughItsRow_IsTheDefaultShopsAndKept()
        {
            AppStart.Launch();
            var settings = await OpenSettings();
            var row = settings.SettingsItemsBag.Single(r => r.Name == "Default Document");
            // With no shop yet, the document row first opens the shop picker. It is popped so that
            // a shop can be added.
            row.Command.Execute(row);
            await AppStart.Until(() => Root().CurrentPage is SelectShopPage);
            await Root().PopAsync();
            await AddShop("Midas");
            // The default shop is set straight on the view model, from the one stored shop. Row 1
            // then shows its name.
            settings.Shop = new ShopItem(new DatabaseContext().Shops.Single());
            await AppStart.Until(() => settings.SettingsItemsBag[1].ChoosenOption == "Midas");
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            // A real temporary file is written for the document picker to return.
            File.WriteAllText(file, "price list");

            // Now that a default shop is set, the same row opens the documents page.
            row.Command.Execute(row);
            await AppStart.Until(() => Root().CurrentPage is DocumentsPage);
            var documents = (DocumentsPage)Root().CurrentPage;
            // The queued path is what the document picker hands back when the file button is
            // tapped.
            UIKit.UIDocumentPickerViewController.Picks.Enqueue(file);
            documents.FindByName<Button>("FileButton").SendClicked();
            await AppStart.Until(() => ((SupportingDocumentsViewModel)documents.BindingContext).DocumentBag.Count == 1);

            // After the restart, the document is found again through the "Select Default
            // Supporting Document" row.
            AppStart.Restart();
            settings = await OpenSettings();
            row = settings.SettingsItemsBag.Single(r => r.Name == "Select Default Supporting Document");
            row.Command.Execute(row);
            await AppStart.Until(() => Root().CurrentPage is DocumentsPage);
            var shown = (SupportingDocumentsViewModel)Root().CurrentPage.BindingContext;
            await AppStart.Until(() => shown.DocumentBag.Count == 1);
            // The stored document's FolderName is the default shop's Id as a string, so the
            // document is filed under that shop.
            using (var db = new DatabaseContext())
                Assert.Equal(db.Shops.Single().Id.ToString(), db.SupportingDocuments.Single().FolderName);
        }

        [Fact]
        public async Task Theme_Saved_IsTheCurrentThemeAfterARestart()
        {
            AppStart.Launch();
            var page = Tab<AppThemePage4>();
            var themes = (ThemeViewModel)page.BindingContext;
            // There are nine themes, and before any save "DARK" is first, with white text on
            // #2d2d39.
            Assert.Equal(9, themes.ThemeBag.Count);
            Assert.Equal("DARK", themes.ThemeBag[0].Name);
            Assert.Equal((Color.White, Color.FromHex("#2d2d39")), (themes.ThemeBag[0].ForegroundColor, themes.ThemeBag[0].BackgroundColor));

            page.FindByName<ListView>("Vetlist").SelectedItem = themes.ThemeBag.Single(t => t.Name == "SKYE");
            page.FindByName<Button>("SaveButton").SendClicked();

            // A non-null Message marks that the save has finished. Only then is the database read.
            await AppStart.Until(() => themes.Message != null);
            using (var db = new DatabaseContext())
                Assert.Equal(new[] { "SKYE" }, db.AppThemes.Where(t => t.IsCurrent).Select(t => t.Name));
            AppStart.Restart();
            themes = (ThemeViewModel)Tab<AppThemePage4>().BindingContext;
            // After the restart the current theme is listed first, and the count is still nine.
            Assert.Equal("SKYE", themes.ThemeBag[0].Name);
            Assert.Equal(9, themes.ThemeBag.Count);
        }

        [Fact]
        public void Theme_SavedWithNoneChosen_ChangesNothing()
        {
            AppStart.Launch();
            var page = Tab<AppThemePage4>();

            // With no theme selected, Save leaves the page current, sets no Message, and keeps
            // "DARK" as the only current theme. All of this is checked without waiting.
            page.FindByName<Button>("SaveButton").SendClicked();

            Assert.Same(page, Tabs().CurrentPage);
            Assert.Null(((ThemeViewModel)page.BindingContext).Message);
            using var db = new DatabaseContext();
            Assert.Equal(new[] { "DARK" }, db.AppThemes.Where(t => t.IsCurrent).Select(t => t.Name));
        }

        [Fact]
        public void Language_Chosen_IsKept()
        {
            AppStart.Launch();
            var picker = Tab<LanguagePage>().FindByName<Picker>("PickerLanguages");
            // The picker offers exactly these two cultures.
            Assert.Equal(new[] { "en-US", "sv-SE" }, picker.Items);

            picker.SelectedItem = "sv-SE";

            // Selecting an item changes the culture that ILocalize reports. A freshly fetched
            // picker shows the same selection.
            Assert.Equal("sv-SE", DependencyService.Get<ILocalize>().GetCurrentCultureInfo().Name);
            Assert.Equal("sv-SE", Tab<LanguagePage>().FindByName<Picker>("PickerLanguages").SelectedItem);
            // Switches back to en-US after the checks, so the sv-SE choice is not left behind for
            // tests that run later.
            picker.SelectedItem = "en-US";
        }

        [Fact]
        public void Help_SendEmail_ShowsItsAlert()
        {
            AppStart.Launch();
            // This class has no Launch helper, so the alerts from the launch are cleared here.
            Page.Alerts.Clear();

            Tab<HelpPage>().FindByName<Button>("SendEmailButton").SendClicked();

            // The send-email button raises this single alert and nothing else.
            Assert.Equal(new[] { "Mail is Unreachable at the moment" }, Page.Alerts);
        }
    }
}
