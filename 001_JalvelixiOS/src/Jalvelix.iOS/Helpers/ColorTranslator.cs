using Xamarin.Forms;

namespace Jalvelix.Statics
{
    /// <summary>
    /// The fills of the entries that DoneEntryRenderer draws: the colour that marks an entry to be shown
    /// without a fill, and the fills of dark and light mode.
    /// </summary>
    public static class ColorTranslator
    {
        public static Color DefaultEmail => Color.FromHex("#EFEFF4");

        public static Color BlackFillDark => Color.FromHex("#1C1C1E");

        public static Color WhiteFillLight => Color.FromHex("#FFFFFF");
    }
}
