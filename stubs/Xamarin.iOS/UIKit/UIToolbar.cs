// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a toolbar with its buttons, which draws nothing.
using System;
using CoreGraphics;

namespace UIKit
{
    public class UIToolbar : UIView
    {
        public UIToolbar()
        {
        }

        public UIToolbar(CGRect frame) : base(frame)
        {
        }

        public UIBarButtonItem[] Items { get; set; }

        // Nothing is laid out.
        public void SizeToFit()
        {
        }
    }

    // A toolbar's button; a tap runs its handler.
    public class UIBarButtonItem : Foundation.NSObject
    {
        public UIBarButtonItem(UIBarButtonSystemItem systemItem)
        {
        }

        public UIBarButtonItem(UIBarButtonSystemItem systemItem, EventHandler handler) : this(systemItem)
        {
            Clicked += handler;
        }

        public event EventHandler Clicked;
    }

    public enum UIBarButtonSystemItem
    {
        Done,
        FlexibleSpace
    }
}
