// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the insets of a view's edges.
using System;

namespace UIKit
{
    public struct UIEdgeInsets
    {
        public static readonly UIEdgeInsets Zero = new UIEdgeInsets(0, 0, 0, 0);

        public UIEdgeInsets(nfloat top, nfloat left, nfloat bottom, nfloat right)
        {
            Top = top;
            Left = left;
            Bottom = bottom;
            Right = right;
        }

        public nfloat Top;
        public nfloat Left;
        public nfloat Bottom;
        public nfloat Right;
    }
}
