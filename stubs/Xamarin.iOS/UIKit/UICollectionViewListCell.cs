// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a cell of a list-like collection view, told its state.
namespace UIKit
{
    public class UICollectionViewListCell : UICollectionViewCell
    {
        public virtual void UpdateConfiguration(UICellConfigurationState state) { }
    }
}
