/*
 * Code-behind for a XAML content view. Its write-only Text property sets the labelTitle label
 * declared in the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelSection : ContentView
    {
        public LabelSection ()
        {
            // Creates labelTitle, so it has to run before Text can be set.
            InitializeComponent ();
        }

        public string Text { set { labelTitle.Text = value; } }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
