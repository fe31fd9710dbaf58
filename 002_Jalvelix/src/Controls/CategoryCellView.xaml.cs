/*
 * Code-behind for a XAML content view: the constructor loads the markup, and the binding-context
 * override only passes the change through to ContentView.
 */
using Jalvelix.ViewModels;
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public partial class CategoryCellView : ContentView
	{
		public CategoryCellView()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Calling the base implementation keeps bindings inside the loaded XAML updated when a new
        /// item is bound.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
    }
}
