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
    }
}
