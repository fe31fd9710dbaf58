using System;
using System.Runtime.CompilerServices;
using Jalvelix.Enums;

namespace Jalvelix.Models
{
    /// <summary>
    /// One period the expense report can be filtered by. FilterDate, IsYearRange and Number are
    /// write-only; the rest can be read and written.
    /// </summary>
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

        /// <summary>
        /// The segment that shows the period, its first and last day, what the report sums over it, the number that
        /// a saved default period names it by, its place among the segments, and its description.
        /// </summary>
        public SegmentItem SegmentItem { get; set; }

        /// <summary>
        /// The start and end as parsed for the period. Nothing here checks that the start comes
        /// before the end.
        /// </summary>
        public DateTime ParseStartDateTime { get; set; }

        public DateTime ParseEndDateTime { get; set; }

        public ExpenseReportFilterType ExpenseReportFilterType { get; set; }

        public int Trigger { get; set; }

        public int Sequence { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
