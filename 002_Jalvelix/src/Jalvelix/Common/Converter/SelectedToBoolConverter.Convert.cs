using System;
using System.Globalization;

namespace Jalvelix.Converters
{
    /// <summary>
    /// Whether something is selected: true when the selected item is there. There is no way back.
    /// </summary>
    public partial class SelectedToBoolConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
