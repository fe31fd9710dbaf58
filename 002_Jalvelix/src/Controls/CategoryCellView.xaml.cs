using Jalvelix.ViewModels;
using Jalvelix.Contracts;
using Jalvelix.Library;
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public partial class CategoryCellView : ContentView
	{
		public CategoryCellView()
		{
			InitializeComponent();
		}

        protected override void OnBindingContextChanged()
        {
        }
    }
}
