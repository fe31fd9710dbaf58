using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.Enums;
using Jalvelix.iOS;
using Jalvelix.Pages;
using UIKit;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jalvelix.Tests
{
    /// <summary>
    /// Starts the app as the host does, through AppDelegate.FinishedLaunching, on a data folder of the test's own.
    /// </summary>
    public static class AppStart
    {
        /// <summary>
        /// Starts the app on a new data folder; a first start shows the intro, which a person finishes
        /// (Get Started) unless the test is about the intro.
        /// </summary>
        public static string Launch(bool finishIntro = true)
        {
            // A sync left over from the previous start must end before the data folder variable
            // changes under it.
            EndSync();
            var folder = Path.Combine(Path.GetTempPath(), "jalvelix-tests", Guid.NewGuid().ToString("N"));
            // The app takes its data folder from this variable. A new folder makes this a first
            // start, so the intro shows.
            Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_APPDATA", folder);
            Restart();
            if (finishIntro && Xamarin.Forms.Application.Current.MainPage is AppWalkThru intro)
                FinishIntro(intro);
            return folder;
        }

        /// <summary>
        /// Starts the app again on the data folder it has; as the host does, the application has its new delegate before FinishedLaunching.
        /// </summary>
        public static void Restart()
        {
            EndSync();
            UIApplication.SharedApplication.Delegate = new AppDelegate();
            UIApplication.SharedApplication.Delegate.FinishedLaunching(UIApplication.SharedApplication, null);
        }

        /// <summary>
        /// Waits until the iCloud sync that the app runs in the background has ended, as it ends with the app's process,
        /// before another start takes the data folder (a failed step of the sync is tried again after a wait).
        /// </summary>
        public static void EndSync() => Task.WhenAny(App.ICloudSync, Task.Delay(TimeSpan.FromMinutes(1))).Wait();

        /// <summary>
        /// Taps the intro's Get Started and waits until the app has recorded that the intro was shown.
        /// </summary>
        public static void FinishIntro(AppWalkThru intro)
        {
            intro.FindByName<Button>("GetStartedButton").SendClicked();
            // Up to 200 polls of 25 ms, about 5 seconds, before the check fails.
            for (int i = 0; i < 200 && ShowsIntro(); i++)
                Thread.Sleep(25);
            Assert.False(ShowsIntro());
        }

        /// <summary>
        /// Whether the preference that the intro records is still on.
        /// </summary>
        public static bool ShowsIntro()
        {
            using var db = new DatabaseContext();
            // Single throws if the preference row is missing or appears twice.
            return db.Preferences.Single(p => p.PreferenceType == (int)PreferenceType.ShowNewUserWalkthru).Value == 1;
        }

        /// <summary>
        /// A person's tap on the side menu's element of the title; the page that it opens.
        /// </summary>
        public static Page OpenFromMenu(string title)
        {
            var root = (NavigationPage)Xamarin.Forms.Application.Current.MainPage;
            // Popping first leaves the tabs as the current page, so the wait below ends only on a
            // page pushed by the tap.
            root.PopToRootAsync().Wait();
            var tabs = (JalvelixTabbedPage)root.Stack[0];
            var menu = (MenuPage)(tabs.CurrentPage = tabs.Children.OfType<MenuPage>().Single());
            var element = ((Jalvelix.ViewModels.MainMenuViewModel)menu.BindingContext).MenuBag.Single(e => e.Title == title);
            var list = menu.FindByName<ListView>("MenuListView");
            list.SelectedItem = element;
            list.SendItemTapped(element);
            // Waits up to about 5 seconds for a page pushed over the tabs.
            for (int i = 0; i < 200 && root.CurrentPage == tabs; i++)
                Thread.Sleep(25);
            Assert.NotSame(tabs, root.CurrentPage);
            return root.CurrentPage;
        }

        /// <summary>
        /// A person's swipe on the list's row of the item and tap on the row's action of the text.
        /// </summary>
        public static void TapRowAction(ListView list, object item, string action)
        {
            // Throws unless exactly one cell has the item and exactly one of its actions has the
            // text.
            list.Cells.Single(c => c.BindingContext == item).ContextActions.Single(a => a.Text == action).SendClicked();
        }

        /// <summary>
        /// Waits for what a page shows after its view model's work, which runs in the background.
        /// </summary>
        public static async Task Until(Func<bool> condition)
        {
            // The condition is checked once more after the last wait, so a timeout fails the test
            // with the final state.
            for (int i = 0; i < 200 && !condition(); i++)
                await Task.Delay(25);
            Assert.True(condition());
        }
    }
}
