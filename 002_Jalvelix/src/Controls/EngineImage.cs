/*
 * An Image subtype with no added members, so it behaves like a plain Image.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class EngineImage : Image
    {
        public EngineImage()
        {
		 }

	}
}
