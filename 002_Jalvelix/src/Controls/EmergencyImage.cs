/*
 * An Image subtype that adds no behavior, leaving every property at the Image defaults.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class EmergencyImage : Image
    {
        public EmergencyImage()
        {
		 }

	}
}
