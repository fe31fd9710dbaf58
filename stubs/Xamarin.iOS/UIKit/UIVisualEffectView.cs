// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a view that blurs or tints what lies under it,
// with the view that holds its content; nothing is drawn.
namespace UIKit
{
    public class UIVisualEffectView : UIView
    {
        public UIVisualEffectView()
        {
        }

        public UIVisualEffectView(UIVisualEffect effect)
        {
        }

        public UIView ContentView { get; } = new UIView();
    }

    public class UIVisualEffect : Foundation.NSObject
    {
    }

    public class UIBlurEffect : UIVisualEffect
    {
        public static UIBlurEffect FromStyle(UIBlurEffectStyle style) => new UIBlurEffect();
    }

    public class UIVibrancyEffect : UIVisualEffect
    {
        public static UIVibrancyEffect FromBlurEffect(UIBlurEffect blurEffect) => new UIVibrancyEffect();
    }

    public enum UIBlurEffectStyle
    {
        ExtraLight
    }
}
