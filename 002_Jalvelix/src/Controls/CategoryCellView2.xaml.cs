/*
 * Code-behind for a second XAML content view that loads its markup and passes binding-context
 * changes through to ContentView unchanged.
 */
using Jalvelix.ViewModels;
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public partial class CategoryCellView2 : ContentView
	{
		public CategoryCellView2()
		{
			InitializeComponent();
		}

        protected override void OnBindingContextChanged()
        {
            // Without this base call, child bindings would not receive the new binding context.
            base.OnBindingContextChanged();
        }
    }
}
