/*
 * Hides or shows the iOS status bar with a slide animation. Showing it also creates a
 * LanguagePickerPageRenderer and calls its ViewDidLoad directly, without presenting it.
 */
using UIKit;
using Jalvelix.IContracts.iOS;
using Xamarin.Forms;
using Jalvelix.iOS.Services;
using Jalvelix.iOS.Renderers;

[assembly: Dependency(typeof(StatusBarService))]

namespace Jalvelix.iOS.Services
{
    public class StatusBarService : IStatusBarService
    {
        public StatusBarService()
        {
            
        }

        public void HideStatusBar()
        {
            UIApplication.SharedApplication.SetStatusBarHidden(true, UIStatusBarAnimation.Slide);
        }

        public void ShowStatusBar()
        {
            UIApplication.SharedApplication.SetStatusBarHidden(false, UIStatusBarAnimation.Slide);
            var CurrentView = new LanguagePickerPageRenderer();
            CurrentView.ViewDidLoad();
        }
    }
}
