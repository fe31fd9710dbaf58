/*
 * An Editor subtype with no added members, so it behaves like a standard multi-line Editor.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class CustomEditor : Editor
	{
        public CustomEditor()
        {
		}
	}
}
