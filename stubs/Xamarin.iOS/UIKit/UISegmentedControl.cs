// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a segmented control, which draws nothing; it keeps
// its segments, their widths and the one selected.
using System;
using System.Collections.Generic;

namespace UIKit
{
    public class UISegmentedControl : UIView
    {
        internal readonly List<string> Segments = new List<string>();

        public bool ApportionsSegmentWidthsByContent { get; set; }

        public UIColor TintColor { get; set; }

        public nint SelectedSegment { get; set; } = -1;

        public UISegmentedControlStyle ControlStyle { get; set; }

        public void InsertSegment(string title, nint pos, bool animated) => Segments.Insert((int)Math.Min(pos, Segments.Count), title);

        public void SetWidth(nfloat width, nint segment)
        {
        }

        public void SetTitleTextAttributes(UITextAttributes attributes, UIControlState state)
        {
        }

        public void LayoutSubviews()
        {
        }
    }

    public enum UISegmentedControlStyle
    {
        Bar = 2
    }

    public class UITextAttributes
    {
        public UIFont Font { get; set; }

        public UIColor TextColor { get; set; }
    }

    [Flags]
    public enum UIControlState
    {
        Normal = 0,
        Highlighted = 1,
        Disabled = 2,
        Selected = 4,
        Focused = 8,
        Application = 16711680
    }
}
