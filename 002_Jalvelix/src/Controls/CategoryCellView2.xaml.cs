using Jalvelix.ViewModels;
using Jalvelix.Contracts;
using Jalvelix.Library;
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
        }
    }
}
