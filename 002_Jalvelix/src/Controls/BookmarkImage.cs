/*
 * An Image subtype that adds no behavior of its own, so it renders and binds exactly like a plain
 * Xamarin.Forms Image.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class BookmarkImage : Image
    {
        public BookmarkImage()
        {
		 }

	}
}
