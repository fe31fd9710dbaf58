using Syncfusion.XForms.Buttons;
using Jalvelix.Enums;
using System.Runtime.CompilerServices;

namespace Jalvelix.Models
{
    /// <summary>
    /// A segment of Syncfusion's segmented control. Name is the control's Text under another name.
    /// </summary>
    public class SegmentItem : SfSegmentItem
    {
        private int _ReportFilterType;

        #region Properties

        /// <summary>
        /// Write-only: the filter type can be set but not read back here.
        /// </summary>
        public int ReportFilterType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ReportFilterType = value;
            }
        }

        /// <summary>
        /// The segment's text, as the expense report names it, and whether it is the one chosen.
        /// </summary>
        public string Name
        {
            get => Text;
            set => Text = value;
        }

        public bool Status { get; set; }

        #endregion

    }
}
