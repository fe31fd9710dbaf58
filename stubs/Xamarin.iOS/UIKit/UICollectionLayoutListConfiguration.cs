// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): how a list-like collection view looks.
using Foundation;

namespace UIKit
{
    public class UICollectionLayoutListConfiguration : NSObject
    {
        public UICollectionLayoutListConfiguration(UICollectionLayoutListAppearance appearance)
        {
        }

        public UICollectionLayoutListHeaderMode HeaderMode { get; set; }

        public bool ShowsSeparators { get; set; } = true;
    }
}
