/*
 * A NavigationPage subtype whose two constructors, with or without a root page, both end in the
 * same Init call, so setup placed there runs however the page is created.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class EvolveNavigationPage : NavigationPage
    {
        public EvolveNavigationPage(Page root)
            : base(root)
        {
            Init();
        }

        public EvolveNavigationPage()
        {
            Init();
        }

        void Init()
        {
        }
    }
}
