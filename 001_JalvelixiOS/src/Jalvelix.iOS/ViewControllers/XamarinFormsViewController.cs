/*
 * Embeds a Xamarin.Forms ContentPage in a native controller. On load it creates a new TPage,
 * converts it to a UIViewController and adds it as a child using the standard containment steps in
 * order. SomeViewController does this for DiffableScheduledServicePage.
 */
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
namespace Jalvelix.iOS.ViewControllers
{
    public abstract class XamarinFormsViewController<TPage> : UIViewController where TPage : ContentPage, new()
    {
        protected TPage _page;
        public override void ViewDidLoad()
        {
            _page = new TPage();

            var vc = _page.CreateViewController();

            AddChildViewController(vc);

            View.AddSubview(vc.View);

            vc.DidMoveToParentViewController(this);
        }
    }
    public class SomeViewController : XamarinFormsViewController<Jalvelix.Pages.DiffableScheduledServicePage>
    {
    }
}
