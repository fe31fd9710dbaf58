using Foundation;
using System.Globalization;
using Jalvelix.IContracts;
using Jalvelix.iOS;

namespace Jalvelix.iOS
{
    public class Localize : ILocalize
    {
        public void SetLocale(CultureInfo ci)
        {
        }
        public Localize() { }
    }
}
