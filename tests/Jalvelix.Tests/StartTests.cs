/*
 * Two checks of app start-up. The first launches the app, expects a navigation page around the
 * tabbed root page, and opens the SQLite file in the returned folder to confirm it holds a table
 * for every entity in the model plus Vehicles. The second starts without finishing the intro,
 * checks the seeded preferences and themes and the walkthrough page, then restarts and checks the
 * counts again.
 */
using System.IO;
using System.Linq;
using Jalvelix.EF;
using Jalvelix.Enums;
using Jalvelix.Pages;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class StartTests
    {
        [Fact]
        public void Launch_ShowsTheTabbedRootPage_AndCreatesEveryTableInItsDataFolder()
        {
            // Launch returns the data folder; the database file name is joined to it below.
            var folder = AppStart.Launch();

            var navigation = Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.IsType<JalvelixTabbedPage>(navigation.CurrentPage);

            var file = Path.Combine(folder, dbSchema.Sellario_DB);
            Assert.True(File.Exists(file));
            using var connection = new SqliteConnection("Data Source=" + file);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table'";
            // The first column of each row in sqlite_master is a table name.
            var tables = command.ExecuteReader().Cast<System.Data.IDataRecord>().Select(r => r.GetString(0)).ToList();
            using var context = new DatabaseContext();
            // Each entity's mapped table must exist, so schema creation covers the whole model.
            foreach (var entity in context.Model.GetEntityTypes())
                Assert.Contains(entity.GetTableName(), tables);
            Assert.Contains("Vehicles", tables);
        }

        [Fact]
        public void FreshStart_SeedsThePreferencesAndThemesOnce_AndShowsTheIntro()
        {
            AppStart.Launch(finishIntro: false);

            Assert.IsType<AppWalkThru>(Application.Current.MainPage);
            using (var db = new DatabaseContext())
            {
                Assert.Equal(32, db.Preferences.Count());
                Assert.Equal(9, db.AppThemes.Count());
                Assert.Equal("DARK", db.AppThemes.Single(t => t.IsCurrent).Name);
                Assert.Equal(0, db.Preferences.Single(p => p.PreferenceType == (int)PreferenceType.CloudKitSync).Value);
                Assert.Equal(1, db.Preferences.Single(p => p.PreferenceType == (int)PreferenceType.ShowNewUserWalkthru).Value);
            }

            // Counts staying 32 and 9 after a second start show seeding adds no duplicate rows.
            AppStart.Restart();

            Assert.IsType<AppWalkThru>(Application.Current.MainPage);
            using (var db = new DatabaseContext())
            {
                Assert.Equal(32, db.Preferences.Count());
                Assert.Equal(9, db.AppThemes.Count());
            }
        }
    }
}
