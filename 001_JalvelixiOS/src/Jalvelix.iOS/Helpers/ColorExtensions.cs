using System;
using System.Globalization;
using UIKit;
using Xamarin.Forms;

namespace Jalvelix.Utilities
{
    /// <summary>
    /// The colours of the segmented header, light and dark, and their iOS colours.
    /// </summary>
    public static class ColorExtensions
    {
        public static Color BackgroundColorr => Color.FromHex("#FFFFFF");

        public static Color BackgroundColor_DarkModeColor => Color.FromHex("#1C1C1E");

        public static Color PrimaryColor => Color.FromHex("#007AFF");

        public static Color PrimaryDarkColor => Color.FromHex("#0A84FF");

        /// <summary>
        /// The colour as iOS draws it.
        /// </summary>
        public static UIColor ToPlatform(this Color color)
        {
            // ToHex gives "#AARRGGBB". Without the hash, alpha sits at 0 and red, green and blue
            // at 2, 4 and 6.
            var hex = color.ToHex().TrimStart('#');
            // Each pair of hex digits is one byte scaled to 0..1: FF gives 1, and 80 gives 128/255
            // ≈ 0.5.
            nfloat Part(int i) => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber) / 255f;
            // Alpha is always 1; the colour's own alpha pair is never read.
            return new UIColor(Part(2), Part(4), Part(6), 1f);
        }
    }
}
