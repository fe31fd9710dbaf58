/*
 * Partial Xamarin.Forms value converter whose parameterless constructor sets nothing; Polly is
 * imported.
 */
using Polly;
using Xamarin.Forms;

namespace Jalvelix.Converters
{
    public partial class CurrencyConverter : IValueConverter
    {
        public CurrencyConverter()
        {
        }
    }
}
