using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates;

/// <summary>
/// Menu setting item template in xaml code.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MenuSettingItemTemplate : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MenuSettingItemTemplate"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public MenuSettingItemTemplate()
    {
        // Loads the XAML layout. Code using named elements must run after this line.
        InitializeComponent();
    }
}
