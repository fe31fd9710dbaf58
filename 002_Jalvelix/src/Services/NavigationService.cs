using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvelix.Services
{
    public static class NavigationService
    {
        /// <summary>
        /// Shared by every INavigation, so only one push, page or popup, runs at a time across the
        /// app.
        /// </summary>
        private static bool navigating;

        /// <summary>
        ///     Pushing a page to the navigation stack with animated transition.
        ///     This is to avoid multiple taps while navigating between pages that
        ///     causes consuming several memory which will crash the app in terms
        ///     of OutOfMemmoryException.
        /// </summary>
        /// <param name="navigation">The current page INavigation interface</param>
        /// <param name="page">Page to push</param>
        /// <param name="animate">True if animate transition</param>
        public static async Task PushAsync(this INavigation navigation, Page page, bool animate = true)
        {
            // A call arriving while a push is in progress completes at once without pushing
            // anything.
            if (navigating)
            {
                return;
            }

            navigating = true;

            await navigation.PushAsync(page, animate);

            // Cleared only after the push finishes, so taps during the transition are dropped.
            navigating = false;
        }

        /// <summary>
        ///     Pushing popup page
        /// </summary>
        /// <param name="navigation">Current INavigation interface</param>
        /// <param name="page">The popup to show</param>
        /// <param name="animate">True to animate the popup</param>
        public static async Task PushPopupAsync(this INavigation navigation, Page page, bool animate = true)
        {
            // Uses the same flag as PushAsync, so a popup push and a page push block each other.
            if (navigating)
            {
                return;
            }

            navigating = true;

            await navigation.PushAsync(page, animate);

            navigating = false;
        }

        /// <summary>
        ///     Closing the popup that is shown
        /// </summary>
        /// <param name="navigation">Current INavigation interface</param>
        public static async Task PopPopupAsync(this INavigation navigation)
        {
            await navigation.PopAsync();
        }
    }
}
