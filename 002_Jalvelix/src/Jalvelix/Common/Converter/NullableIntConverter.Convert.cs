using System;
using System.Globalization;

namespace Jalvelix.Converters
{
    /// <summary>
    /// A whole number that may be missing as the text of an entry (empty when missing), and back.
    /// </summary>
    partial class NullableIntConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int number ? number.ToString(culture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return int.TryParse(value as string, NumberStyles.Integer, culture, out var number) ? number : (int?)null;
        }
    }
}
