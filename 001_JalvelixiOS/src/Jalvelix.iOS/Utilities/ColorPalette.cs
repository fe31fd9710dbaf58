using UIKit;

namespace Jalvelix.iOS.Utilities
{
    /// <summary>
    /// The colours of the app's cells.
    /// </summary>
    public static class ColorPalette
    {
        public static UIColor Orange { get; } = UIColor.FromRGB(255, 149, 0);

        public static UIColor BlackBg { get; } = UIColor.FromRGB(0, 0, 0);

        public static UIColor DkBlackBg { get; } = UIColor.FromRGB(28, 28, 30);
    }
}
