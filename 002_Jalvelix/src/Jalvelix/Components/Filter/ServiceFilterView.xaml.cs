using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Views;

/// <summary>
/// ServiceFilter xaml code.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ServiceFilterView : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ServiceFilterView"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] 
    public ServiceFilterView()
    {
        // Builds the compiled XAML tree. Named elements stay null until this call returns, so keep
        // it first.
        InitializeComponent();
    }
}
