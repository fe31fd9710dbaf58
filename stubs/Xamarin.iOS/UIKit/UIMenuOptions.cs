// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): how a menu shows its elements.
namespace UIKit
{
    [System.Flags]
    public enum UIMenuOptions
    {
        DisplayInline = 1
    }
}
