using System;
using System.Globalization;

namespace Jalvelix.Converters
{
    /// <summary>
    /// An amount that may be missing as the text of an entry (empty when missing), and back.
    /// </summary>
    public partial class NullableDecimalConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is decimal amount ? amount.ToString(culture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return decimal.TryParse(value as string, NumberStyles.Number, culture, out var amount) ? amount : (decimal?)null;
        }
    }
}
