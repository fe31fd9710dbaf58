/*
 * Renders EditMediaDescriptionPage on iOS and exposes its element typed as that page.
 * ConfigureEditor runs once after the view loads and again before each appearance. Whatever it
 * sets up is therefore redone every time the page comes back on screen.
 */
using System;
using System.Threading.Tasks;
using UIKit;
using Jalvelix.iOS.Renderers;
using Jalvelix.Pages;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: ExportRenderer(typeof(EditMediaDescriptionPage), typeof(EditMediaDescriptionPageRenderer))]
namespace Jalvelix.iOS.Renderers
{
    /// <summary>
    /// Allows viewing and editing of the media description.
    /// </summary>
    class EditMediaDescriptionPageRenderer : PageRenderer
    {
        UITextView textView;
        EditMediaDescriptionViewModel _ViewModel;

        /// <summary>
        /// Hides the base Element with a cast. It gives null when no element is attached and throws
        /// InvalidCastException for any other page type.
        /// </summary>
        public new EditMediaDescriptionPage Element => (EditMediaDescriptionPage)base.Element;

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e); // Calls the base class change
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // The first call happens here, after UIKit has created the view, so the view hierarchy
            // exists for the editor.
            ConfigureEditor();
        }

        public void ConfigureEditor()
        {
        }

        // We need to add the editor again, based on the color scheme
        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);
            // Runs after the base call, so it also runs again when the page reappears after
            // navigating back.
            ConfigureEditor();
        }

        private async void TextView_DidChange(object sender, EventArgs args)
        {
            await Task.Delay(10);
        }

        private async void TextView_DidChange2(object sender, EventArgs args)
        {
            await Task.Delay(10);
        }
    }
}
