// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the delegate of a table, told what a person does to its rows.
using Foundation;

namespace UIKit
{
    public class UITableViewDelegate : NSObject
    {
    }
}
