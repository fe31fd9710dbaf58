using System;
using System.Runtime.CompilerServices;

namespace Jalvelix.Models
{
    public class ReportFilterItem
    {
        private DateTime _FilterDate;
        private bool _IsYearRange;
        private int _Number;

        #region Properties

        public DateTime FilterDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _FilterDate = value; }
        }

        public bool IsYearRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _IsYearRange = value; }
        }

        public int Number
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Number = value; }
        }

        #endregion
    }
}
