using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates;

/// <summary>
/// Emergency template code
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EmergencyTemplate : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EmergencyTemplate"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public EmergencyTemplate()
    {
        // Instantiates the XAML markup. Bindings and named elements exist only after this returns.
        InitializeComponent();
    }
}
