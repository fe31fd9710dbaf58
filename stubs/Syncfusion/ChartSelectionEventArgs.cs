// Stand-in for Syncfusion's charts (Syncfusion.SfChart.XForms; paid, not used here): the data point a person
// selected on a chart.
using System;

namespace Syncfusion.SfChart.XForms
{
    public class ChartSelectionEventArgs : EventArgs
    {
        public int SelectedIndex { get; set; }
    }
}
