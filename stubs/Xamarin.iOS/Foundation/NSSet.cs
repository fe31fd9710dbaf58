// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): a set of objects.
using System.Collections;
using System.Collections.Generic;

namespace Foundation
{
    public class NSSet<TKey> : NSObject, IEnumerable<TKey>
    {
        readonly List<TKey> _Items = new List<TKey>();

        public nuint Count => (nuint)_Items.Count;

        public IEnumerator<TKey> GetEnumerator() => _Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
