// Stand-in for Syncfusion's charts (Syncfusion.SfChart.XForms; paid, not used here): a series of a chart, which
// keeps the data it is given and the paths of its x and y values. Nothing is drawn.
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public abstract class ChartSeries : Element
    {
        public IEnumerable ItemsSource { get; set; }

        public string XBindingPath { get; set; }

        public string YBindingPath { get; set; }
    }
}
