using UIKit;

namespace Jalvelix.iOS
{
    public static class ToolbarUtility
    {
        /// <summary>
        /// The header toolbar of the theme, holding its field, for the controller to lay out.
        /// </summary>
        public static UIToolbar CreateToolbar(UIViewController controller, ToolbarTheme theme)
        {
            var toolbar = new UIToolbar { TranslatesAutoresizingMaskIntoConstraints = false, BackgroundColor = ColorPalette.DkBlackBg };
            if (theme.Field != null)
                toolbar.AddSubview(theme.Field);
            return toolbar;
        }
    }
}
