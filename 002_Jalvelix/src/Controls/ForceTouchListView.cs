/*
 * A ListView subtype with no added members, so it behaves like a standard ListView.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class ForceTouchListView : ListView
	{
        public ForceTouchListView()
        { 
        }
	}
}
