/*
 * Xamarin.Forms ScrollView subclass whose parameterless constructor adds nothing to the base
 * control.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class ZoomedScrollView : ScrollView
    {
        public ZoomedScrollView()
        {
        }
    }
}
