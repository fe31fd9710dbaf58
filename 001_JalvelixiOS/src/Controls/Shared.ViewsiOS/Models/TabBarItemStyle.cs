/*
 * Holds text and background colours for a tab bar item in write-only properties.
 */
using UIKit;

namespace Jalvelix.iOS.Models
{
    public class TabBarItemStyle
    {
        UIColor _TextColor;
        public UIColor TextColor { set { _TextColor = value; } }

        UIColor _BackgroundColor;
        public UIColor BackgroundColor { set { _BackgroundColor = value; } }
    }
}
