// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): an action of a menu; nothing is drawn. It keeps
// its title and what a tap on it does.
namespace UIKit
{
    public delegate void UIActionHandler(UIAction action);

    public class UIAction : UIMenuElement
    {
        public UIMenuElementAttributes Attributes { get; set; }

        public UIMenuElementImagePlacement ContextImagePlacement { get; set; }

        internal string Title { get; private set; }

        internal UIActionHandler Handler { get; private set; }

        public static UIAction Create(string title, UIImage image, string identifier, UIActionHandler handler)
            => new UIAction { Title = title, Handler = handler };
    }
}
