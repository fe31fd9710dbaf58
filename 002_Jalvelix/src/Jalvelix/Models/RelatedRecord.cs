/*
 * Pairs a name with a count, each stored through a setter-only property.
 */
using System.Runtime.CompilerServices;

namespace Jalvelix.Models
{
    public class RelatedRecord
    {
        private int _Count;
        private string _Name;

        #region Properties

        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Count = value; }
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Name = value; }
        }

        #endregion
    }
}
