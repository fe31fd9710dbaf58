using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates;

/// <summary>
/// Insurance template backing code.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class InsuranceCompanyTemplate : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InsuranceCompanyTemplate"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public InsuranceCompanyTemplate()
    {
        // Instantiates the compiled XAML. Named elements are null before this line executes.
        InitializeComponent();
    }
}
