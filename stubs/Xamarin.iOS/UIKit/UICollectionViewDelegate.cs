// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the delegate of a collection view, told what a
// person does to its cells.
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UICollectionViewDelegate : NSObject
    {
        public virtual void ItemSelected(UICollectionView collectionView, NSIndexPath indexPath) { }

        public virtual UIContextMenuConfiguration GetContextMenuConfiguration(UICollectionView collectionView, NSIndexPath[] indexPaths, CGPoint point) => null;
    }
}
