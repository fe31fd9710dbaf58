// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the size a text takes in a font. Nothing is
// drawn: each character is taken as half the font's size wide.
using System;
using CoreGraphics;

namespace UIKit
{
    public static class UIStringDrawing
    {
        public static CGSize StringSize(this string str, UIFont font)
            => new CGSize(str.Length * font.PointSize / 2, font.PointSize);
    }
}
