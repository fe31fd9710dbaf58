// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): what a long press on a row shows: its preview
// and its menu. Nothing is drawn.
using Foundation;

namespace UIKit
{
    public delegate UIMenu UIContextMenuActionProvider(UIMenuElement[] suggestedActions);

    public delegate UIViewController UIContextMenuContentPreviewProvider();

    public class UIContextMenuConfiguration : NSObject
    {
        public static UIContextMenuConfiguration Create(NSObject identifier, UIContextMenuContentPreviewProvider previewProvider, UIContextMenuActionProvider actionProvider)
            => new UIContextMenuConfiguration();
    }
}
