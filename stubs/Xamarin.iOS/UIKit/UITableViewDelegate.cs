// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the delegate of a table, told what a person does to its rows.
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UITableViewDelegate : NSObject
    {
        public virtual void WillPerformPreviewAction(UITableView tableView, UIContextMenuConfiguration configuration, IUIContextMenuInteractionCommitAnimating animator) { }

        public virtual UIContextMenuConfiguration GetContextMenuConfiguration(UITableView tableView, NSIndexPath indexPath, CGPoint point) => null;
    }
}
