/*
 * Drives the first-run intro through the AppStart harness. Each test launches without finishing
 * the intro and takes the AppWalkThru page that becomes the main page. Preferences are read from a
 * fresh DatabaseContext, so the assertions see what was stored. Slides and the sync flag are
 * filled asynchronously, which is why those checks poll with AppStart.Until.
 */
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.Enums;
using Jalvelix.Pages;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class IntroTests
    {
        /// <summary>A first start, on the intro that it shows.</summary>
        static AppWalkThru LaunchOnTheIntro()
        {
            // finishIntro: false keeps the walk-through as the main page; IsType fails the test if
            // the launch shows any other page.
            AppStart.Launch(finishIntro: false);
            return Assert.IsType<AppWalkThru>(Application.Current.MainPage);
        }

        static int PreferenceValue(PreferenceType type)
        {
            // A new context is opened per read and disposed at once, so each call queries the
            // stored row again; Single throws if the type has no row or more than one.
            using var db = new DatabaseContext();
            return db.Preferences.Single(p => p.PreferenceType == (int)type).Value;
        }

        [Fact]
        public async Task Intro_ShowsItsSlides()
        {
            var intro = LaunchOnTheIntro();
            var viewModel = (WalkthruViewModel)intro.BindingContext;

            // The slides are added after the page appears; waiting for all six keeps the index
            // checks below from reading a partial list.
            await AppStart.Until(() => viewModel.WalkThruBag.Count == 6);
            Assert.Equal(new[] { "Expense Management", "Vehicle Tracking", "CloudKit Settings", "Stay Updated", "Feedback", "Inside the Jalvelix app" }, viewModel.WalkThruBag.Select(w => w.Title));
            Assert.True(viewModel.WalkThruBag[2].CanShowCloudKitButton);
            Assert.True(viewModel.WalkThruBag[5].CanShowGetStartedButton);
            Assert.Equal("Welcome to Jalvelix", viewModel.Message);
            Assert.Equal("Get Started", intro.FindByName<Button>("GetStartedButton").Text);
        }

        [Fact]
        public void FinishIntro_EntersTheRootPage_RecordsIt_AndARestartSkipsTheIntro()
        {
            var intro = LaunchOnTheIntro();

            AppStart.FinishIntro(intro);

            var navigation = Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.IsType<JalvelixTabbedPage>(navigation.CurrentPage);
            // 0 turns the new-user walk-through off, which is what lets the restart below open
            // straight onto the tabs.
            Assert.Equal(0, PreferenceValue(PreferenceType.ShowNewUserWalkthru));

            AppStart.Restart();

            navigation = Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.IsType<JalvelixTabbedPage>(navigation.CurrentPage);
        }

        [Fact]
        public async Task EnableCloudKitFromTheIntro_TurnsSyncOn()
        {
            var intro = LaunchOnTheIntro();
            // Sync starts at 0 on a first launch, so a later 1 can only come from the button tap.
            Assert.Equal(0, PreferenceValue(PreferenceType.CloudKitSync));

            intro.FindByName<Button>("EnableCloudKitButton").SendClicked();

            await AppStart.Until(() => PreferenceValue(PreferenceType.CloudKitSync) == 1);
            Assert.IsType<AppWalkThru>(Application.Current.MainPage);
        }
    }
}
