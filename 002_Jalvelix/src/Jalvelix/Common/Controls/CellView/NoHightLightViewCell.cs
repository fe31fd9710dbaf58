/*
 * Xamarin.Forms ViewCell subclass whose parameterless constructor adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class NoHightLightViewCell : ViewCell
    {
        public NoHightLightViewCell()
        {
        }
    }
}
