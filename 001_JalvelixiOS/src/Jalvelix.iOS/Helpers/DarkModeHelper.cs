using UIKit;

namespace Jalvelix.Statics
{
    /// <summary>
    /// Whether the screen shows dark mode.
    /// </summary>
    public static class DarkModeHelper
    {
        public static bool IsInDarkMode => UIScreen.MainScreen.TraitCollection.UserInterfaceStyle == UIUserInterfaceStyle.Dark;
    }
}
