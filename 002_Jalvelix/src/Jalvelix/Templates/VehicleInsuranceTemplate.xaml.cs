using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates;

/// <summary>Insurance contents for the vehicle insurance screen.</summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class VehicleInsuranceTemplate : ContentView
{
    /// <summary>Initializes a new instance of the <see cref="VehicleInsuranceTemplate"/> class.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public VehicleInsuranceTemplate()
    {
        // Builds the view from XAML. Named elements are null until this line completes.
        this.InitializeComponent();
    }
}
