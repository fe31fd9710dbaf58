using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates;

/// <summary>
/// Fuel reocrd in the list of fuel records.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FuelTemplate : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FuelTemplate"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public FuelTemplate()
    {
        // Builds the view from compiled XAML. Named elements are unset until this line runs.
        InitializeComponent();
    }
}
