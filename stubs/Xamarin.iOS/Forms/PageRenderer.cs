// Stand-in for Xamarin.Forms.Platform.iOS (not served here): the renderer of a page, a view controller
// that draws nothing.
using UIKit;

namespace Xamarin.Forms.Platform.iOS
{
    public class PageRenderer : UIViewController
    {
        public VisualElement Element { get; internal set; }

        /// <summary>
        /// Setting Element never calls this here.
        /// </summary>
        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
        }
    }
}
