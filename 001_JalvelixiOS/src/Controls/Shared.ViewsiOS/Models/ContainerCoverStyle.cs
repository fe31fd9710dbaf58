/*
 * Holds four UIKit colours for a container cover: name text, count text, footer background and
 * icon, each write-only and kept in a private field.
 */
using UIKit;

namespace Jalvelix.iOS.Models
{
    public class ContainerCoverStyle
    {
        UIColor _NameTextColor;
        public UIColor NameTextColor { set { _NameTextColor = value; } }

        UIColor _CountTextColor;
        public UIColor CountTextColor { set { _CountTextColor = value; } }

        UIColor _FooterBackgroundColor;
        public UIColor FooterBackgroundColor { set { _FooterBackgroundColor = value; } }

        UIColor _IconColor;
        public UIColor IconColor { set { _IconColor = value; } }
    }
}
