/*
 * Code-behind for a XAML-compiled report view that holds no fields or logic of its own.
 */
using Xamarin.Forms;
using Syncfusion.SfChart.XForms;
using Jalvelix.Helpers;
using Jalvelix.Models;
using Xamarin.Essentials;
using System.Dynamic;
using Jalvelix.Chart.Data;
using Jalvelix.Chart;
using Jalvelix.ViewModels;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
namespace Jalvelix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelExpenseReportView : Xamarin.Forms.ContentView
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FuelExpenseReportView()
        {
            // Builds the element tree from the markup, and named elements stay null until this
            // call has run.
            InitializeComponent();
        }
    }
}
