using System;

namespace Jalvelix.Utils
{
    /// <summary>
    /// Dates as the records keep them.
    /// </summary>
    public class DateHelper
    {
        public static DateHelper Instance { get; } = new DateHelper();

        /// <summary>
        /// The Julian date of a moment: the days since noon of 1 January 4713 BC.
        /// </summary>
        public double GetJulianDate(DateTime date)
        {
            return date.ToOADate() + 2415018.5;
        }
    }
}
