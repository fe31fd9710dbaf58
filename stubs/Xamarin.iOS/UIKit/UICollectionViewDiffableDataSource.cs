// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the source of a collection view's items, which
// keeps its cell provider and the snapshot applied to it; nothing is drawn.
using Foundation;

namespace UIKit
{
    public delegate UICollectionViewCell UICollectionViewDiffableDataSourceCellProvider(UICollectionView collectionView, NSIndexPath indexPath, NSObject obj);

    public class UICollectionViewDiffableDataSource<SectionIdentifierType, ItemIdentifierType> : NSObject
        where SectionIdentifierType : NSObject
        where ItemIdentifierType : NSObject
    {
        readonly UICollectionView _CollectionView;
        readonly UICollectionViewDiffableDataSourceCellProvider _CellProvider;

        public UICollectionViewDiffableDataSource(UICollectionView collectionView, UICollectionViewDiffableDataSourceCellProvider cellProvider)
        {
            _CollectionView = collectionView;
            _CellProvider = cellProvider;
        }

        internal NSDiffableDataSourceSnapshot<SectionIdentifierType, ItemIdentifierType> Snapshot { get; private set; } = new NSDiffableDataSourceSnapshot<SectionIdentifierType, ItemIdentifierType>();

        public void ApplySnapshot(NSDiffableDataSourceSnapshot<SectionIdentifierType, ItemIdentifierType> snapshot, bool animatingDifferences) => Snapshot = snapshot;
    }
}
