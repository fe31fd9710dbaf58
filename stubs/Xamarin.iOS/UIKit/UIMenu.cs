// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a menu of actions; nothing is drawn. It keeps
// its title and its elements.
namespace UIKit
{
    public class UIMenu : UIMenuElement
    {
        internal string Title { get; private set; }

        internal UIMenuElement[] Children { get; private set; }

        public static UIMenu Create(string title, UIMenuElement[] children) => new UIMenu { Title = title, Children = children };

        public static UIMenu Create(string title, UIImage image, UIMenuIdentifier identifier, UIMenuOptions options, UIMenuElement[] children)
            => Create(title, children);
    }
}
