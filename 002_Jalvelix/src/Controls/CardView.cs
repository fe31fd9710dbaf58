/*
 * A Frame subtype whose only constructor requires a Label argument and otherwise leaves the Frame
 * at its defaults.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class CardView : Frame
	{
		public CardView(Label labelContent)
        { 
        }
    }
}
