/*
 * Holds a chart's series colour and text colour as strings.
 */
namespace Jalvelix.Models
{
    public class ChartColorStyle
    {
        public string SerriesColor { get; set; }
        public string ChartTextColor { get; set; }
    }
}
