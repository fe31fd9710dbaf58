using System.Collections.Generic;

namespace Jalvelix.Comparers
{
    /// <summary>
    /// Two items are equal where the keys their selector gives are equal.
    /// </summary>
    public partial class KeyEqualityComparer<T, TKey>
    {
        public bool Equals(T x, T y)
        {
            if (x == null || y == null)
                return x == y;
            return EqualityComparer<TKey>.Default.Equals(_keySelector(x), _keySelector(y));
        }

        public int GetHashCode(T obj)
        {
            var key = _keySelector(obj);
            return key == null ? 0 : key.GetHashCode();
        }
    }
}
