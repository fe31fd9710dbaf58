/*
 * Exports a Syncfusion chart to a one-page PDF at filename. It renders the chart's native iOS view
 * into a bitmap, then draws that bitmap at the top-left corner of a landscape page.
 */
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Jalvelix.IContracts;
using Jalvelix.iOS;

using Syncfusion.SfChart.XForms;
using Foundation;
using UIKit;
using CoreGraphics;

namespace Jalvelix.iOS
{
    public class ChartToPDFDependencyService : IChartToPDFDependencyService
    {
        
        public void ExportAsPDF(string filename, Stream chartStream, SfChart chart)
        {

            //to convert the chart as image
            UIView view = Platform.GetRenderer(chart).NativeView;
            // BeginImageContext uses a scale of 1.0, so the bitmap has one pixel per point of the
            // view frame.
            UIGraphics.BeginImageContext(view.Frame.Size);
            view.Layer.RenderInContext(UIGraphics.GetCurrentContext());
            UIImage chartImage = UIGraphics.GetImageFromCurrentImageContext();
            UIGraphics.EndImageContext();

            // Page of 792 by 612 PDF points, at 72 points per inch 11 by 8.5 inches, landscape.
            int width = 792;
            int height = 612;
            CGSize pageSize = new CGSize(width, height);
            UIGraphics.BeginPDFContext(filename, new CGRect(new CGPoint(), pageSize), null);
            UIGraphics.BeginPDFPage();
            CGContext graphicsContext = UIGraphics.GetCurrentContext();
            CGRect bounds = new CGRect(new CGPoint(), pageSize);
            graphicsContext.ClearRect(bounds);
            double resWidth = chart.Bounds.Width;
            double resHeight = chart.Bounds.Height;
            // The image is drawn at the chart's own Forms size, not scaled to the page, so a
            // larger chart is cut off.
            bounds = new CGRect(0, 0, resWidth, resHeight);
            chartImage.Draw(bounds);
            //to save the pdf file
            UIGraphics.EndPDFContext();

        }
    }
}
