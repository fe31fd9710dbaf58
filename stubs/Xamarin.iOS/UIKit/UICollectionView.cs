// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a collection view, which draws nothing.
namespace UIKit
{
    public class UICollectionView : UIView
    {
    }
}
