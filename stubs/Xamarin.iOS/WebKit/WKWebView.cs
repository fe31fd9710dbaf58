// Stand-in for Xamarin.iOS' WebKit (the iOS host, not served here): a web view that loads and draws nothing.
using CoreGraphics;
using Foundation;
using UIKit;

namespace WebKit
{
    public class WKWebView : UIView
    {
        public WKWebView(CGRect frame, WKWebViewConfiguration configuration) : base(frame)
        {
        }

        public UIScrollView ScrollView { get; } = new UIScrollView();

        public bool Opaque { get; set; } = true;

        public NSString MaximumContentSizeCategory { get; set; }

        public void LoadHtmlString(string htmlString, NSUrl baseUrl)
        {
        }
    }

    public class WKWebViewConfiguration : NSObject
    {
    }
}
