/*
 * Xamarin.Forms ViewCell subclass whose parameterless constructor adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class StyledViewCell : ViewCell
    {
        public StyledViewCell()
        {
        }
    }
}
