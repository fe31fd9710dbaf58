/*
 * A NavigationPage subtype whose constructors, with or without a root page, both end in Init, so
 * setup placed there applies to either path.
 */
using Xamarin.Forms;

namespace Jalvelix.Navigator
{
    public class AppNavigationPage : NavigationPage
    {
        public AppNavigationPage(Page root)
            : base(root)
        {
            Init();
        }

        public AppNavigationPage()
        {
            Init();
        }

        void Init()
        {
        }
    }
}
