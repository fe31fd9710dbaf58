namespace Jalvelix.Models
{
    /// <summary>
    /// A row of the expense page's report: what a vehicle cost.
    /// </summary>
    public class myColor
    {
        /// <summary>
        /// The label of a row, with its amount held as a double in value.
        /// </summary>
        public string type { get; set; }

        public double value { get; set; }
    }
}
