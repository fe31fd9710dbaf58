// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): how a view follows its superview's size.
namespace UIKit
{
    [System.Flags]
    public enum UIViewAutoresizing
    {
        FlexibleWidth = 2,
        FlexibleHeight = 16
    }
}
