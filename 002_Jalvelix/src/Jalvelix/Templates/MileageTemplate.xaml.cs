using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates;

/// <summary>
/// Mileage template xaml code view.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MileageTemplate : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MileageTemplate"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public MileageTemplate()
    {
        // Instantiates the XAML markup. Keep it ahead of any use of named elements.
        InitializeComponent();
    }
}
