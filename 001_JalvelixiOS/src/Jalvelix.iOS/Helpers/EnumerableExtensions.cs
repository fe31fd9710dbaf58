using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalvelix.Utilities
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The items in the reverse order of their key when asked, else as they are.
        /// </summary>
        public static IEnumerable<T> ReverseIf<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key, bool reverse)
        {
            return reverse ? items.OrderByDescending(key) : items;
        }
    }
}
