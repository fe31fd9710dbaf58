// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): when a menu element's image shows.
namespace UIKit
{
    public enum UIMenuElementImagePlacement
    {
        BlockUntilRealized = 1
    }
}
