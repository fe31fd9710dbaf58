using UIKit;

namespace Jalvelix.iOS
{
    /// <summary>
    /// How a controller's header toolbar shows: its title, the field it holds and its buttons.
    /// </summary>
    public class ToolbarTheme
    {
        public string Title { get; private set; }

        public UITextField Field { get; private set; }

        public bool HasCancelButton { get; private set; }

        public bool HasDoneButton { get; private set; }

        public bool HasBackButton { get; private set; }

        public static ToolbarTheme BuildHeaderTheme(UIViewController controller, string title, UITextField field, bool hasCancelButton, bool hasDoneButton, bool hasBackButton)
        {
            return new ToolbarTheme { Title = title, Field = field, HasCancelButton = hasCancelButton, HasDoneButton = hasDoneButton, HasBackButton = hasBackButton };
        }
    }
}
