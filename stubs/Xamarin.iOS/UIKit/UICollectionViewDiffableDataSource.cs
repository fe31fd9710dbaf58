// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the source of a collection view's items; nothing
// is drawn, so the snapshots applied to it show nothing.
using Foundation;

namespace UIKit
{
    public delegate UICollectionViewCell UICollectionViewDiffableDataSourceCellProvider(UICollectionView collectionView, NSIndexPath indexPath, NSObject obj);

    public class UICollectionViewDiffableDataSource<SectionIdentifierType, ItemIdentifierType> : NSObject
        where SectionIdentifierType : NSObject
        where ItemIdentifierType : NSObject
    {
        /// <summary>
        /// The cell provider is ignored and never called.
        /// </summary>
        public UICollectionViewDiffableDataSource(UICollectionView collectionView, UICollectionViewDiffableDataSourceCellProvider cellProvider)
        {
        }

        public void ApplySnapshot(NSDiffableDataSourceSnapshot<SectionIdentifierType, ItemIdentifierType> snapshot, bool animatingDifferences)
        {
        }
    }
}
