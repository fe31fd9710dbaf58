// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the kind of cell that a collection view makes for
// its items, and what it does to one for an item.
using System;
using Foundation;

namespace UIKit
{
    public delegate void UICollectionViewCellRegistrationConfigurationHandler(UICollectionViewCell cell, NSIndexPath indexPath, NSObject item);

    public class UICollectionViewCellRegistration : NSObject
    {
        internal Type CellType { get; private set; }

        internal UICollectionViewCellRegistrationConfigurationHandler ConfigurationHandler { get; private set; }

        public static UICollectionViewCellRegistration GetRegistration(Type cellType, UICollectionViewCellRegistrationConfigurationHandler configurationHandler)
            => new UICollectionViewCellRegistration { CellType = cellType, ConfigurationHandler = configurationHandler };
    }
}
