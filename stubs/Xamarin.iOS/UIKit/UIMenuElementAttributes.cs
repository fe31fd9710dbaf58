// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): how a menu element shows.
namespace UIKit
{
    [System.Flags]
    public enum UIMenuElementAttributes
    {
        Destructive = 2
    }
}
