// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the system menus a menu stands for.
namespace UIKit
{
    public enum UIMenuIdentifier
    {
        None
    }
}
