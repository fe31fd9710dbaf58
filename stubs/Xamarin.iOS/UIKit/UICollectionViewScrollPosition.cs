// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here).
namespace UIKit
{
    public enum UICollectionViewScrollPosition
    {
        None = 0,
        Top = 1,
        CenteredVertically = 2,
        Bottom = 4,
        Left = 8,
        CenteredHorizontally = 16,
        Right = 32,
    }
}
