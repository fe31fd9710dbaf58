// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a menu of actions; nothing is drawn.
namespace UIKit
{
    public class UIMenu : UIMenuElement
    {
        public static UIMenu Create(string title, UIMenuElement[] children) => new UIMenu();
    }
}
