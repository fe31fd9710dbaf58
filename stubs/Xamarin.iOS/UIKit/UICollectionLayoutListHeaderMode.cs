// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here).
namespace UIKit
{
    public enum UICollectionLayoutListHeaderMode
    {
        FirstItemInSection = 2,
    }
}
