using UIKit;

namespace Jalvelix.iOS
{
    /// <summary>
    /// The colours of the iOS views.
    /// </summary>
    public static class ColorPalette
    {
        public static UIColor DkBlackBg => UIColor.Black;

        public static UIColor OffWhite => UIColor.White;

        public static UIColor Orange => UIColor.Orange;

        public static UIColor BlackBg => UIColor.Black;
    }
}
