using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class CustomTabbedPage : TabbedPage
	{
		public CustomTabbedPage()
		{

		}

		/// <summary>
		/// Shows the tab at the index, at the root of its navigation.
		/// </summary>
		public async Task NavigateToRoot(int index)
		{
			// Out-of-range indexes are ignored instead of throwing.
			if (index < 0 || index >= Children.Count)
				return;

			CurrentPage = Children[index];

			// Only tabs wrapped in a NavigationPage have a stack to pop.
			if (CurrentPage is NavigationPage navigationPage)
				await navigationPage.PopToRootAsync();
		}
	}
}
