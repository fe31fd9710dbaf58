// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a button, which draws nothing; it keeps the menu
// that a tap on it shows.
namespace UIKit
{
    public class UIButton : UIView
    {
        public UIMenu Menu { get; set; }

        public bool ShowsMenuAsPrimaryAction { get; set; }

        public UIContextMenuInteraction ContextMenuInteraction { get; } = new UIContextMenuInteraction();
    }
}
