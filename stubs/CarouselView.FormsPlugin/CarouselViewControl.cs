// Stand-in for CarouselView.FormsPlugin (not served here): a carousel of views, with the place of the one shown,
// whether it moves there animated, how many views it keeps ready beside it and the item it marks. Nothing is drawn.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    [ContentProperty("ItemsSource")]
    public class CarouselViewControl : View
    {
        public CarouselViewControl()
        {
            var views = new ObservableCollection<View>();
            views.CollectionChanged += (s, e) =>
            {
                foreach (View added in e.NewItems ?? new View[0])
                    added.Parent = this;
            };
            ItemsSource = views;
        }

        public IList<View> ItemsSource { get; }

        public int Position { get; set; }

        public bool AnimateTransition { get; set; }

        public int NumberOfSideItemsPreloaded { get; set; }

        public int CurrentItemIndex { get; set; }
    }
}
