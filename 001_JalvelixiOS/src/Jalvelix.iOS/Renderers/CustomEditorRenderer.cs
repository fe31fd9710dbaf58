using UIKit;
using Jalvelix.Statics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;


[assembly: ExportRenderer(typeof(Editor),
        typeof(Jalvelix.iOS.Renderers.CustomEditorRenderer))]
namespace Jalvelix.iOS.Renderers
{
    public class CustomEditorRenderer : EditorRenderer
    {
        // Ensures that iOS editor box doesn't scroll as texts gets too long
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            // Control is null until base.OnElementChanged creates the native text view, so this
            // check must follow that call.
            if (Control != null)
            {
                Control.ScrollEnabled = false;
            }
        }
    }
}
