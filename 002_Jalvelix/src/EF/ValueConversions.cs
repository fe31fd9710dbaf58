/*
 * Turns dates and doubles into invariant-culture strings and back, and casts between decimal and
 * double.
 */
using System;
using System.Globalization;

namespace Jalvelix.EF
{
    /// <summary>
    /// Conversions between the models' values and the values stored in the database.
    /// </summary>
    public static class ValueConversions
    {
        /// <summary>
        /// Round-trip "o" output, which ToDateTime parses back with its Kind kept; null stays null.
        /// </summary>
        public static string ToNullableString(this DateTime? value) => value?.ToString("o", CultureInfo.InvariantCulture);

        public static string ToNullableString(this double? value) => value?.ToString(CultureInfo.InvariantCulture);

        public static DateTime ToDateTime(this string value) => DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

        public static DateTime? ToNullableDateTime(this string value) => string.IsNullOrEmpty(value) ? (DateTime?)null : value.ToDateTime();

        /// <summary>
        /// Example: "1.5" parses to 1.5 whatever the device culture; null or empty gives null.
        /// </summary>
        public static double? ToNullableDouble(this string value) => string.IsNullOrEmpty(value) ? null : double.Parse(value, CultureInfo.InvariantCulture);

        public static int? ToNullableInt(this int? value) => value;

        public static double ToDouble(this decimal value) => (double)value;

        /// <summary>
        /// The cast throws OverflowException for NaN, infinities or magnitudes beyond decimal's
        /// range.
        /// </summary>
        public static decimal ToDecimal(this double value) => (decimal)value;
    }
}
