/*
 * Formats an amount as currency text in the culture, and reads such text back as a decimal.
 */
using System;
using System.Globalization;

namespace Jalvelix.Converters
{
    /// <summary>
    /// An amount as money in the culture's currency, and back.
    /// </summary>
    public partial class CurrencyConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null shows as zero; in en-US, 12.5 shows as "$12.50".
            return System.Convert.ToDecimal(value ?? 0m).ToString("C", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // NumberStyles.Currency accepts the symbol and grouping that Convert writes;
            // unparsable text or a non-string value gives 0.
            return decimal.TryParse(value as string, NumberStyles.Currency, culture, out var amount) ? amount : 0m;
        }
    }
}
