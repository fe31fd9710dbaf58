using UIKit;

namespace Jalvelix.Utils
{
    /// <summary>
    /// The fonts of the iOS views.
    /// </summary>
    public static class Theme
    {
        public static UIFont FontSize17RegularIOS => UIFont.SystemFontOfSize(17);
    }
}
