using System;
using System.IO;
using System.Threading.Tasks;
using Jalvelix.iOS;
using UIKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jalvelix.Tests
{
    /// <summary>
    /// Starts the app as the host does, through AppDelegate.FinishedLaunching, on a data folder of the test's own.
    /// </summary>
    public static class AppStart
    {
        public static string Launch()
        {
            var folder = Path.Combine(Path.GetTempPath(), "jalvelix-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_APPDATA", folder);
            new AppDelegate().FinishedLaunching(UIApplication.SharedApplication, null);
            return folder;
        }

        /// <summary>
        /// Waits for what a page shows after its view model's work, which runs in the background.
        /// </summary>
        public static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                await Task.Delay(25);
            Assert.True(condition());
        }
    }
}
