// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a colour; nothing is drawn with it.
using System;
using Foundation;

namespace UIKit
{
    public class UIColor : NSObject
    {
        public UIColor()
        {
        }

        /// <summary>
        /// The components are ignored; every colour here is alike.
        /// </summary>
        public UIColor(nfloat red, nfloat green, nfloat blue, nfloat alpha)
        {
        }

        // The colour for the screen's traits, which here are the light ones.
        public static UIColor FromDynamicProvider(Func<UITraitCollection, UIColor> dynamicProvider) => dynamicProvider(UIScreen.MainScreen.TraitCollection);

        public static UIColor White { get; } = new UIColor();

        public static UIColor Black { get; } = new UIColor();

        public static UIColor Gray { get; } = new UIColor();

        public static UIColor Orange { get; } = new UIColor();

        public static UIColor FromCIColor(CoreImage.CIColor color) => new UIColor();

        public static UIColor FromRGB(int red, int green, int blue) => new UIColor(red / 255f, green / 255f, blue / 255f, 1);

        public CoreGraphics.CGColor CGColor => new CoreGraphics.CGColor();

        // Nothing is drawn with the colour.
        public void SetColor()
        {
        }
    }
}
