/*
 * Subclasses the Syncfusion SfChart without adding members, so it behaves the same.
 */
namespace Jalvelix.Pages
{
    public class SfChartExt: Syncfusion.SfChart.XForms.SfChart
    {
        public SfChartExt()
        {

        }
    }
}
