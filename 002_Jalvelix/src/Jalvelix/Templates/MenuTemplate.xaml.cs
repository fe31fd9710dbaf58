using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates;

/// <summary>
/// Menu columns with menu title and icon
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MenuTemplate : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MenuTemplate"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public MenuTemplate()
    {
        // Builds the template from compiled XAML. Named elements are unset until this returns.
        InitializeComponent();
    }
}
