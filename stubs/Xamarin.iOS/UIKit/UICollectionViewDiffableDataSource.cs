// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the data source that hands a collection view its
// sections and items; the host draws no collection.
using Foundation;

namespace UIKit
{
    public class UICollectionViewDiffableDataSource<SectionIdentifierType, ItemIdentifierType> : NSObject
        where SectionIdentifierType : NSObject
        where ItemIdentifierType : NSObject
    {
    }
}
