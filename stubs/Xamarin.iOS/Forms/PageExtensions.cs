// Stand-in for Xamarin.Forms.Platform.iOS (not served here): the view controller of a page, which draws nothing.
using UIKit;

namespace Xamarin.Forms.Platform.iOS
{
    public static class PageExtensions
    {
        public static UIViewController CreateViewController(this Page page) => new PageRenderer { Element = page };
    }
}
