using System.Collections.Generic;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// A collection that tells its list when a range of items is added or removed (Refractored.MvvmHelpers).
    /// </summary>
    public class ObservableRangeCollection<T> : MvvmHelpers.ObservableRangeCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Puts the items at the top of the collection, in their order.
        /// </summary>
        public void InsertRange(IEnumerable<T> collection)
        {
            int index = 0;
            foreach (var item in collection)
                Insert(index++, item);
        }
    }
}
