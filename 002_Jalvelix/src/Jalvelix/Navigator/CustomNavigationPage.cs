/*
 * A NavigationPage wrapper built around a root page that also accepts two iOS modal presentation
 * styles: one for iPhone, defaulting to PageSheet, and one for other devices, defaulting to
 * OverFullScreen. After the base class sets up the root page, construction ends in Init.
 */
using Xamarin.Forms;

using Xamarin.Forms.PlatformConfiguration;
using FormsToolkit;

namespace Jalvelix.Navigator
{
	public class CustomNavigationPage : NavigationPage
	{
        public CustomNavigationPage(Page rootPage, 
			Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle iPhoneStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.PageSheet,
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle otherStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.OverFullScreen)
            : base(rootPage)
        {
            // Init runs after the base constructor, so the root page is already on the navigation
            // stack at this point.
            Init();
        }

        void Init()
        {
		}
    }
}
