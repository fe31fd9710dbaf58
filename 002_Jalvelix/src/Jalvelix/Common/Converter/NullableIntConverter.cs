/*
 * Partial Xamarin.Forms value converter whose parameterless constructor sets nothing.
 */
using Xamarin.Forms;

namespace Jalvelix.Converters
{
    partial class NullableIntConverter : IValueConverter
    {
        public NullableIntConverter()
        {
        }
    }
}
