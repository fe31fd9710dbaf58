// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): an action of a menu; nothing is drawn.
namespace UIKit
{
    public delegate void UIActionHandler(UIAction action);

    public class UIAction : UIMenuElement
    {
        public UIMenuElementAttributes Attributes { get; set; }

        public static UIAction Create(string title, UIImage image, string identifier, UIActionHandler handler) => new UIAction();
    }
}
