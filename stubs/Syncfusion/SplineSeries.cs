// Stand-in for Syncfusion's charts (Syncfusion.SfChart.XForms; paid, not used here): a spline series. Nothing is drawn.
namespace Syncfusion.SfChart.XForms
{
    public class SplineSeries : ChartSeries
    {
    }
}
