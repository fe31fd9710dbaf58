using Jalvelix.Enums;
using System.Runtime.CompilerServices;

namespace Jalvelix.Models
{
    public class OptionItem
    {
        private string _Name;
        private int _Value;

        #region Properties

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Name = value; }
        }

        public int Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Value = value; }
        }

        #endregion
    }

    public class OptionItemType
    {
        private string _Name;
        private int _Value;

        #region Properties

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Name = value; }
        }

        public int Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Value = value; }
        }

        #endregion
    }
}
