// Stand-in for Syncfusion's charts (Syncfusion.SfChart.XForms; paid, not used here): a chart, with the place
// of the data point a person selected on it (-1: none). Nothing is drawn.
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class SfChart : View
    {
        public int SelectionIndex { get; set; } = -1;
    }
}
