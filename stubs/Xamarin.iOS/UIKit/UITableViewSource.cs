// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the source of a table's rows, told what the table shows.
using System;
using Foundation;

namespace UIKit
{
    public class UITableViewSource : NSObject
    {
        public virtual void WillDisplayHeaderView(UITableView tableView, UIView headerView, nint section)
        {
        }

        public virtual void RowSelected(UITableView tableView, NSIndexPath indexPath)
        {
        }

        public virtual void RowDeselected(UITableView tableView, NSIndexPath indexPath)
        {
        }
    }
}
