// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the delegate that a collection view asks when a
// person drags its cells. The host drags nothing.
using Foundation;

namespace UIKit
{
    public class UICollectionViewDragDelegate : NSObject
    {
    }
}
