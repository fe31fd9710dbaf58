// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a layout made of sections, here the list one; nothing is laid out.
namespace UIKit
{
    public class UICollectionViewCompositionalLayout : UICollectionViewLayout
    {
        public static UICollectionViewCompositionalLayout GetLayout(UICollectionLayoutListConfiguration configuration)
            => new UICollectionViewCompositionalLayout();
    }
}
