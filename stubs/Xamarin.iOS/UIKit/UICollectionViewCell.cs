// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a cell of a collection view, which draws nothing;
// it keeps its content and background configurations.
namespace UIKit
{
    public class UICollectionReusableView : UIView
    {
        public virtual void PrepareForReuse()
        {
        }
    }

    public class UICollectionViewCell : UICollectionReusableView
    {
        public UIView ContentView { get; } = new UIView();

        public IUIContentConfiguration ContentConfiguration { get; set; }

        public UIBackgroundConfiguration BackgroundConfiguration { get; set; }
    }
}
