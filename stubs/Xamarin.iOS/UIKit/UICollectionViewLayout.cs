// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the layout of a collection view; nothing is laid out.
using Foundation;

namespace UIKit
{
    public class UICollectionViewLayout : NSObject
    {
    }
}
