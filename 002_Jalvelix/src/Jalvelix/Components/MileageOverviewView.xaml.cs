using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Views;

/// <summary>
/// The overview of the mileage log: its total. MileagePage creates it on the log's view model, and
/// refreshes it when the page shows again.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MileageOverviewView : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MileageOverviewView"/> class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public MileageOverviewView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A new overview shows the log as it is now.
    /// </summary>
    protected override async void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        if (BindingContext is MileagePageViewModel)
            await RefreshView();
    }

    /// <summary>
    /// Reads the log again.
    /// </summary>
    public async Task RefreshView()
    {
        await ((MileagePageViewModel)BindingContext).LoadMileagesAsync();
    }
}
