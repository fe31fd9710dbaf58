using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates;

/// <summary>
/// Backing code for the iCloud setting template.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ICloudSettingItemTemplate : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ICloudSettingItemTemplate"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ICloudSettingItemTemplate()
    {
        // Loads the compiled XAML. Keep it first so later code sees the named elements populated.
        InitializeComponent();
    }
}
