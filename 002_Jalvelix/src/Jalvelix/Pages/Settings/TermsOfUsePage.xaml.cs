/*
 * Shows the terms of use defined in its XAML, and the code sets no binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FormsToolkit;

using MessageKeys = Jalvelix.Utilities.MessageKeys;


using Jalvelix.ViewModels;
using Jalvelix.Models;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsOfUsePage : ContentPage
    {
        public TermsOfUsePage()
        {
            InitializeComponent();
        }
    }
}
