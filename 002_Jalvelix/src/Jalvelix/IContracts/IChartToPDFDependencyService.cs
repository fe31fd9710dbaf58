using System.IO;
using Syncfusion.SfChart.XForms;

namespace Jalvelix.IContracts
{
    /// <summary>
    /// Writes a chart as a page of a PDF file (the iOS head's ChartToPDFDependencyService).
    /// </summary>
    public interface IChartToPDFDependencyService
    {
        /// <summary>
        /// Takes the file name to write, the chart, and a stream of it.
        /// </summary>
        void ExportAsPDF(string filename, Stream chartStream, SfChart chart);
    }
}
