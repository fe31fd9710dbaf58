/*
 * Code-behind for a XAML divider view; constructing it only loads its markup.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public partial class HeaderDivider : ContentView
	{
		public HeaderDivider()
		{
			InitializeComponent();
		 }
	}
}
