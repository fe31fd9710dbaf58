using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates;

/// <summary>
/// Service template backing code.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ServiceTemplate : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ServiceTemplate"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ServiceTemplate()
    {
        // Loads the compiled XAML. Named elements exist only once this call has run.
        InitializeComponent();
    }
}
