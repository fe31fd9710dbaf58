/*
 * Code-behind for a XAML-compiled content view with no fields or logic of its own.
 */
using Syncfusion.XForms.Buttons;
using Jalvelix.Gestures;
using Jalvelix.Helpers;
using Jalvelix.Controls;
using Jalvelix.Pages;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Jalvelix.Models;
using FormsToolkit;
using Jalvelix.Views;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelTemplate : Xamarin.Forms.ContentView
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FuelTemplate()
        {
            // Builds the element tree from the markup, and named elements stay null until it has
            // run, so nothing may touch them before this call.
            InitializeComponent();
        }
    }
}
