using Jalvelix.iOS.Renderers;
using Jalvelix.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: ExportRenderer(typeof(LanguagePage), typeof(LanguagePickerPageRenderer))]
namespace Jalvelix.iOS.Renderers
{
    /// <summary>
    /// Renders the language page; the status bar service has it lay the page out again when the bar shows.
    /// </summary>
    public class LanguagePickerPageRenderer : PageRenderer
    {
    }
}
