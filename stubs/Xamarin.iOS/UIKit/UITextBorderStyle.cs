// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the border a text field shows.
namespace UIKit
{
    public enum UITextBorderStyle
    {
        None
    }
}
