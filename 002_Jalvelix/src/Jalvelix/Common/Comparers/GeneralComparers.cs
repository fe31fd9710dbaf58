/*
 * Partial equality comparer over reference types T whose constructor stores a function mapping
 * each T to a TKey.
 */
using System.Collections.Generic;

namespace Jalvelix.Comparers
{
    public partial class KeyEqualityComparer<T, TKey> : IEqualityComparer<T> where T : class
    {
        readonly System.Func<T, TKey> _keySelector;

        public KeyEqualityComparer(System.Func<T, TKey> keySelector)
        {
            _keySelector = keySelector;
        }
    }
}
