/*
 * A Frame subtype with a parameterless constructor and no added members, so it behaves like a
 * plain Frame.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class CardView2 : Frame
	{
		public CardView2()
        { 
        }
    }
}
