/*
 * Code-behind for a XAML-compiled content view whose constructor only runs InitializeComponent, so
 * all of its content comes from the markup.
 */
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;
using System.CodeDom.Compiler;

namespace Jalvelix.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyTemplate : Xamarin.Forms.ContentView
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EmergencyTemplate()
        {
            InitializeComponent();
        }
    }
}
