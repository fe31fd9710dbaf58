// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the delegate that a collection view asks when a
// person drops dragged items on it, with the drop's coordinator. The host drops nothing.
using Foundation;

namespace UIKit
{
    public class UICollectionViewDropDelegate : NSObject
    {
        public virtual void PerformDrop(UICollectionView collectionView, IUICollectionViewDropCoordinator coordinator)
        {
        }
    }

    public interface IUICollectionViewDropCoordinator
    {
        NSIndexPath DestinationIndexPath { get; }

        IUICollectionViewDropItem[] Items { get; }
    }

    public interface IUICollectionViewDropItem
    {
        UIDragItem DragItem { get; }
    }

    public class UIDragItem : NSObject
    {
        public NSObject LocalObject { get; set; }
    }
}
