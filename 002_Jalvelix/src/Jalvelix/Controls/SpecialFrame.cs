/*
 * Adds no members to Frame, and the constructor only runs the base.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class SpecialFrame : Frame
	{
		public SpecialFrame()
		{

		}

	}
}
