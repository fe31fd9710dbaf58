// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): what a long press on a row or a cell shows: its
// preview and its menu. Nothing is drawn; the menu is made when the host asks for it, as a person's long press does.
using Foundation;

namespace UIKit
{
    public delegate UIMenu UIContextMenuActionProvider(UIMenuElement[] suggestedActions);

    public delegate UIViewController UIContextMenuContentPreviewProvider();

    public class UIContextMenuConfiguration : NSObject
    {
        internal UIContextMenuActionProvider ActionProvider { get; private set; }

        public static UIContextMenuConfiguration Create(NSObject identifier, UIContextMenuContentPreviewProvider previewProvider, UIContextMenuActionProvider actionProvider)
            => new UIContextMenuConfiguration { ActionProvider = actionProvider };

        public static UIContextMenuConfiguration Create(NSObject identifier, UIContextMenuActionProvider actionProvider)
            => Create(identifier, null, actionProvider);
    }
}
