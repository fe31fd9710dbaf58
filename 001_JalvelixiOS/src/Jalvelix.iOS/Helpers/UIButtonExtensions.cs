using UIKit;

namespace Jalvelix.iOS
{
    public static class UIButtonExtensions
    {
        /// <summary>
        /// Takes the menu that the button shows off the screen.
        /// </summary>
        public static void HideContextMenu(this UIButton button)
        {
            button.ContextMenuInteraction?.DismissMenu();
        }
    }
}
