/*
 * Opens App Store pages through itms-apps URLs handed to UIApplication.OpenUrl: the write-review
 * page or product page for a given app id, and a fixed developer page.
 */
using System;
using Foundation;
using Jalvelix.iOS;
using Jalvelix.IContracts;
using UIKit;

namespace Jalvelix.iOS.Services
{
    public class AppStore : IAppStore
    {
        public void OpenStoreReviewPage(string appId)
        {
            var url = new Uri("itms-apps://itunes.apple.com/app/id" + appId + "?action=write-review");
            UIApplication.SharedApplication.OpenUrl(NSUrl.FromString(url.ToString()));
        }

        public void OpenDeveloperPage()
        {
            var url = "itms-apps://itunes.apple.com/developer/id000000000";
            UIApplication.SharedApplication.OpenUrl(NSUrl.FromString(url.ToString()));
        }

        public void OpenAppPage(string appId)
        {
            var url = "itms-apps://itunes.apple.com/app/id" + appId;
            UIApplication.SharedApplication.OpenUrl(NSUrl.FromString(url.ToString()));
        }
    }
}
