using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Views;

/// <summary>
/// Fuel Expence Report view in code.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FuelExpenseReportView : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FuelExpenseReportView"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public FuelExpenseReportView()
    {
        // Loads the compiled XAML. Any field the markup names is unset before this line runs.
        InitializeComponent();
    }
}
