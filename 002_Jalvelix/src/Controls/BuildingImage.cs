/*
 * An Image subtype that adds no behavior of its own, so it acts exactly like a plain Image.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class BuildingImage : Image
    {
        public BuildingImage()
        {
		 }

	}
}
