using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class CustomTabbedPage : TabbedPage
	{
		public CustomTabbedPage()
		{

		}
	}
}
