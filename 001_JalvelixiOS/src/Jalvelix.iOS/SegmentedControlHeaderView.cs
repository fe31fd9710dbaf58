/*
 * Collection view header, with reuse identifier constant "Header", that shows a horizontally
 * scrollable segmented control. A scroll view must be assigned through _ScrollView before LoadData
 * is called. On its first call, while the scroll view still has zero width, LoadData frames it to
 * the header bounds, builds one segment per item sized to its title, selects the given segment and
 * adds the scroll view. A header loaded again keeps its first segments and selection. ApplyStyle
 * colors the scroll view and the control and needs both to exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using UIKit;
using Jalvelix.Models;
using Jalvelix.Utilities;

namespace Jalvelix.iOS
{
    public class SegmentedControlHeaderView : UICollectionReusableView
    {
        public const string identifier = "Header";

        private UIScrollView? scrollView;

        public UIScrollView _ScrollView
        {
            set { scrollView = value; }
        }

        private NoSwipeSegmentedControl segmentedControlView;

        public NoSwipeSegmentedControl _SegmentedControlView
        {
            set { segmentedControlView = value; }
        }

        public void LoadData(IList<SegmentItem> data, int selectedSegment)
        {
            // Zero width marks a scroll view not yet laid out by this method; this check is the
            // only guard against building the control twice.
            if (scrollView.Frame.Width == 0)
            {
                var pos = this.Bounds.GetMinY();

                // Covers the whole header: origin at the bounds' minimum Y, with full bounds width
                // and height.
                scrollView.Frame = new CGRect(0, pos, this.Bounds.Width, this.Bounds.Height);

                ConfigureScrollableSegmentedControl(data);

                // With null or empty data no control is built above, so this line relies on a
                // control assigned earlier through _SegmentedControlView.
                segmentedControlView.SelectedSegment = selectedSegment;

                this.AddSubview(scrollView);
            }
        }

        /// <summary>
        /// Lays segments out left to right, each sized from its title, then places the control in
        /// the scroll view with a content size equal to their total width so that wide sets scroll.
        /// The scroll view's height sets each segment's height, so scrollView must already be set.
        /// </summary>
        public void ConfigureScrollableSegmentedControl(IEnumerable<SegmentItem> data)
        {
            if(data?.Count() > 0)
            {
                segmentedControlView = new NoSwipeSegmentedControl()
                {
                    ControlStyle = UISegmentedControlStyle.Bar
                };

                nfloat segmentedControlXPosition = 0;

                var lastIndex = data.Count() - 1;
                int index = 0;

                foreach (var item in data)
                {
                    segmentedControlView.InsertSegment(item.Name, index, false);

                    // Each title is measured with the 14-point system font and padded by 45
                    // points; a title 55 points wide gives a 100-point segment before ScaleWidth
                    // is applied.
                    var textSize = item.Name.StringSize(UIFont.SystemFontOfSize(14));

                    var segmentWidth = textSize.Width + 45;

                    var size = new CGSize(segmentWidth, scrollView.Bounds.Size.Height);
                    var frame = new CGRect(new CGPoint(segmentedControlXPosition, 0), size);

                    var x = frame.ScaleWidth(1.1);

                    segmentedControlView.SetWidth(x.Width, index);

                    // Running x offset holding the sum of all scaled widths so far, which becomes
                    // the width of the control and of the content after the last item.
                    segmentedControlXPosition += x.Width;

                    // The comparison happens before the increment, so only the last pass matches:
                    // with three items lastIndex is 2, and the third pass compares 2 with 2.
                    if (lastIndex == index++)
                    {
                        segmentedControlView.Frame = new CGRect(segmentedControlView.Frame.X, segmentedControlView.Frame.Y, segmentedControlXPosition, segmentedControlView.Frame.Height);

                        var contentSize = new CGSize(segmentedControlXPosition, scrollView.Bounds.Size.Height);

                        // Uses the last segment's frame as built before scaling.
                        scrollView.ScrollRectToVisible(frame, false);
                        scrollView.ContentSize = contentSize;
                        scrollView.Add(segmentedControlView);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the title color for each listed control state, using PrimaryDarkColor for Focused
        /// and PrimaryColor for the others, and sets the tint.
        /// </summary>
        public void ApplyStyle()
        {
            scrollView.BackgroundColor = ColorExtensions.BackgroundColorr.ToPlatform();

            segmentedControlView.BackgroundColor = ColorExtensions.BackgroundColorr.ToPlatform();

            segmentedControlView.LayoutSubviews();

            segmentedControlView.SetTitleTextAttributes(
                new UITextAttributes { TextColor = ColorExtensions.PrimaryColor.ToPlatform() }, UIControlState.Disabled);

            segmentedControlView.SetTitleTextAttributes(
                new UITextAttributes { TextColor = ColorExtensions.PrimaryColor.ToPlatform() }, UIControlState.Normal);

            segmentedControlView.SetTitleTextAttributes(
                new UITextAttributes { TextColor = ColorExtensions.PrimaryColor.ToPlatform() }, UIControlState.Selected);

            segmentedControlView.SetTitleTextAttributes(
                new UITextAttributes { TextColor = ColorExtensions.PrimaryDarkColor.ToPlatform() }, UIControlState.Focused);

            segmentedControlView.SetTitleTextAttributes(
                new UITextAttributes { TextColor = ColorExtensions.PrimaryColor.ToPlatform() }, UIControlState.Highlighted);

            segmentedControlView.SetTitleTextAttributes(
                new UITextAttributes { TextColor = ColorExtensions.PrimaryColor.ToPlatform() }, UIControlState.Application);

            segmentedControlView.TintColor = ColorExtensions.PrimaryColor.ToPlatform();

            // The trait switch overrides the backgrounds set at the top: dark style keeps
            // BackgroundColorr, and any other style gets BackgroundColor_DarkModeColor.
            try
            {
                switch (UIScreen.MainScreen.TraitCollection.UserInterfaceStyle)
                {
                    case UIUserInterfaceStyle.Dark:
                        scrollView.BackgroundColor = ColorExtensions.BackgroundColorr.ToPlatform();

                        segmentedControlView.BackgroundColor = ColorExtensions.BackgroundColorr.ToPlatform();

                        break;

                    default:
                        scrollView.BackgroundColor = ColorExtensions.BackgroundColor_DarkModeColor.ToPlatform();

                        segmentedControlView.BackgroundColor = ColorExtensions.BackgroundColor_DarkModeColor.ToPlatform();

                        break;
                }
            }
            catch
            {
                // Fail deliberately
            }
        }

        /// <summary>
        /// Creates a scrollable scroll view whose background resolves per trait when drawn: white
        /// in dark style and 25% gray in any other style.
        /// </summary>
        private void Configure2()
        {
            var lightColor = new UIColor(0.25f, 0.25f, 0.25f, 1.0f);
            var darkColor = UIColor.White;

            UIColor color = UIColor.FromDynamicProvider(traits => traits.UserInterfaceStyle == UIUserInterfaceStyle.Dark ? darkColor : lightColor);

            scrollView = new UIScrollView
            {
                ScrollEnabled = true,
                BackgroundColor = color
            };
        }
    }
}
