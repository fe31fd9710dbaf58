using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// The texts of the dashboard: numbers, names, filter descriptions and dates.
    /// </summary>
    public static class FormatterHelper
    {
        /// <summary>
        /// The numbers that the object's properties hold, as money (1,234.50).
        /// </summary>
        public static string NumberFormat(object values)
        {
            return string.Join(", ", values.GetType().GetProperties().Select(p => string.Format("{0:#,0.00}", p.GetValue(values))));
        }

        /// <summary>
        /// A name written in capitals (ParkingAmount) as words (Parking Amount).
        /// </summary>
        public static string BreakCapitalTextCrect(string text)
        {
            return Regex.Replace(text, "(?<=[a-z])([A-Z])", " $1");
        }

        /// <summary>
        /// The description of the filter that a preference value names.
        /// </summary>
        public static string ExtractDescriptionOnly(string value)
        {
            return PreferenceHelper.ParsePreferenceValue(value).Description;
        }

        /// <summary>
        /// A date as its long text.
        /// </summary>
        public static string ConvertToLongDate(string date)
        {
            return DateTime.Parse(date).ToLongDateString();
        }
    }
}
