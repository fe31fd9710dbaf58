/*
 * Hosts a web view that fills the controller's view, loads a fixed HTML string and has transparent
 * backgrounds. Each time the view appears, the content scrolls, animated, to a vertical offset of
 * 65 points.
 */
using System;
using CoreImage;
using UIKit;
using WebKit;

namespace Jalvelix.iOS
{
    public class TodaysExtensionViewController : UIViewController
    {
        WKWebView? webView;
        /// <summary>
        /// Handle constructor, used when the runtime creates this controller from a native object.
        /// </summary>
        public TodaysExtensionViewController(IntPtr handle) : base(handle)
        {
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);

            // The null-conditional skips the scroll when no web view has been created yet.
            webView?.ScrollView.SetContentOffset(
                new CoreGraphics.CGPoint(0, 65), true);
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            var configuration = new WKWebViewConfiguration();
            webView = new WKWebView(
                new CoreGraphics.CGRect(0, 0, View.Frame.Width, View.Frame.Height),
                configuration);
            View?.AddSubview(webView);
            webView.LoadHtmlString("index html from native todays extension", null);
            webView.MaximumContentSizeCategory = null;
            // Non-opaque with clear backgrounds on both the web view and its scroll view, so
            // whatever lies behind shows through.
            webView.Opaque = false;
            webView.BackgroundColor = UIColor.FromCIColor(CIColor.ClearColor);
            webView.ScrollView.BackgroundColor = UIColor.FromCIColor(CIColor.ClearColor);
        }
    }
}
