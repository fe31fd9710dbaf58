// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a label that keeps its text and colour; nothing is drawn.
namespace UIKit
{
    public class UILabel : UIView
    {
        public string Text { get; set; }

        public UIFont Font { get; set; }

        public UIColor TextColor { get; set; }

        public UITextAlignment TextAlignment { get; set; }
    }
}
