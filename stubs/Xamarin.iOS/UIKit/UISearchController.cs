// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the search bar of a page and what is typed in it;
// nothing is drawn.
using System;

namespace UIKit
{
    public class UISearchController : UIViewController
    {
        public bool Active { get; set; }
    }

    public class UISearchBar : UIView
    {
        public string Text { get; set; }
    }

    // What the search bar tells its delegate; a delegate overrides what it handles.
    public abstract class UISearchBarDelegate : Foundation.NSObject
    {
        public virtual void TextChanged(UISearchBar searchBar, string searchText)
        {
        }

        public virtual void SearchButtonClicked(UISearchBar searchBar)
        {
        }

        public virtual void CancelButtonClicked(UISearchBar searchBar)
        {
        }
    }

    public class UISearchBarTextChangedEventArgs : EventArgs
    {
    }
}
