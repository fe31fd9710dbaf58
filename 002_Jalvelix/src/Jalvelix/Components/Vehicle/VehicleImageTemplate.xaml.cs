using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates;

/// <summary>
/// Vehicle image template xaml code.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class VehicleImageTemplate : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="VehicleImageTemplate"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public VehicleImageTemplate()
    {
        // Creates the XAML-declared children. Code touching named elements must come after this
        // call.
        InitializeComponent();
    }
}
