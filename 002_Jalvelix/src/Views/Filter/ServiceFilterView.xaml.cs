/*
 * Code-behind for a XAML-compiled filter view whose constructor only runs InitializeComponent, so
 * its layout comes wholly from the markup.
 */
using Jalvelix.Models;
using Jalvelix.ViewModels;
using Jalvelix.Helpers;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace Jalvelix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceFilterView : Xamarin.Forms.ContentView
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ServiceFilterView()
        {
            InitializeComponent();
        }
    }
}
