using Syncfusion.XForms.Buttons;
using Jalvelix.Enums;
using System.Runtime.CompilerServices;

namespace Jalvelix.Models
{
    public class SegmentItem : SfSegmentItem
    {
        private int _ReportFilterType;

        #region Properties

        public int ReportFilterType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ReportFilterType = value;
            }
        }

        /// <summary>
        /// The segment's text, as the iOS segmented header names it.
        /// </summary>
        public string Name => Text;

        #endregion

    }
}
