using System.Collections.Generic;
using System.Linq;
using Jalvelix.Models;

namespace Jalvelix.Utilities
{
    public static class JalvelixUtils
    {
        /// <summary>
        /// The changes of the media items, one for each item (its last).
        /// </summary>
        public static List<ChangedMediaItem> Format(List<ChangedMediaItem> changedMediaItems)
        {
            return (changedMediaItems ?? new List<ChangedMediaItem>()).GroupBy(c => c.Id).Select(g => g.Last()).ToList();
        }
    }
}
