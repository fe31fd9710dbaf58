// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a table that draws nothing; it keeps its
// source and how a person may select its rows.
namespace UIKit
{
    public class UITableView : UIView
    {
        public UITableViewSource Source { get; set; }

        public bool AllowsSelection { get; set; } = true;

        public bool AllowsSelectionDuringEditing { get; set; }

        public bool AllowsMultipleSelection { get; set; }

        public bool AllowsMultipleSelectionDuringEditing { get; set; }

        // Nothing is drawn.
        public void ReloadData()
        {
        }
    }
}
