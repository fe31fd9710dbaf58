// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a table that draws nothing.
namespace UIKit
{
    public class UITableView : UIView
    {
    }
}
