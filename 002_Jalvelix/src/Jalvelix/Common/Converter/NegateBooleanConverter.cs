/*
 * Partial Xamarin.Forms value converter whose parameterless constructor sets nothing.
 */
using Xamarin.Forms;

namespace Jalvelix.Converters
{
    public partial class NegateBooleanConverter : IValueConverter
    {
        public NegateBooleanConverter()
        {
        }
    }
}
