// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a collection view that draws nothing; it keeps its
// layout and the items selected, and makes a cell for an item as its registration says.
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UICollectionView : UIView
    {
        internal readonly List<NSIndexPath> Selected = new List<NSIndexPath>();

        public UICollectionView(CGRect frame, UICollectionViewLayout layout)
        {
            Frame = frame;
            CollectionViewLayout = layout;
        }

        public UICollectionViewLayout CollectionViewLayout { get; set; }

        public bool AllowsMultipleSelection { get; set; }

        public void SelectItem(NSIndexPath indexPath, bool animated, UICollectionViewScrollPosition scrollPosition) => Selected.Add(indexPath);

        public UICollectionViewCell DequeueConfiguredReusableCell(UICollectionViewCellRegistration registration, NSIndexPath indexPath, NSObject item)
        {
            var cell = (UICollectionViewCell)Activator.CreateInstance(registration.CellType);
            registration.ConfigurationHandler(cell, indexPath, item);
            return cell;
        }
    }
}
