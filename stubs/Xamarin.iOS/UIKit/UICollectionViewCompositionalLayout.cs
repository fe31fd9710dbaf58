// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a layout made of sections, here the list one; it keeps its configuration.
namespace UIKit
{
    public class UICollectionViewCompositionalLayout : UICollectionViewLayout
    {
        internal UICollectionLayoutListConfiguration Configuration { get; private set; }

        public static UICollectionViewCompositionalLayout GetLayout(UICollectionLayoutListConfiguration configuration)
            => new UICollectionViewCompositionalLayout { Configuration = configuration };
    }
}
