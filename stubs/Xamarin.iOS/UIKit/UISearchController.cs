// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the search bar of a page and what is typed in it;
// nothing is drawn.
using System;

namespace UIKit
{
    public class UISearchController : UIViewController
    {
    }

    public class UISearchBarTextChangedEventArgs : EventArgs
    {
        public string SearchText { get; set; }
    }
}
