using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates;

/// <summary>
/// Subscription Purchase in app type.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class InAppPurchaseTemplate : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InAppPurchaseTemplate"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public InAppPurchaseTemplate()
    {
        // Creates the markup-defined children. Anything referencing named elements belongs after
        // this call.
        InitializeComponent();
    }
}
