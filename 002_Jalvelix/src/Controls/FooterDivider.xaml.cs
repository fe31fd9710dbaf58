/*
 * Code-behind for a XAML divider view; constructing it only loads its markup.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public partial class FooterDivider : ContentView
	{
		public FooterDivider()
		{
			InitializeComponent();
		 }
	}
}
