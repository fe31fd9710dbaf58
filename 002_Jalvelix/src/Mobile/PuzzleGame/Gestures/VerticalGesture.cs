/*
 * Sizes and bounds a SlideUpContainerView for a drag gesture. UpdateLayoutSize shrinks the view's
 * width or height request to a fixed fit length when that axis is set to Short. CheckViewBound
 * clamps the view's start position according to the menu orientation.
 */
using System;
using System.Runtime.CompilerServices;
using Jalvelix.Gestures;
using Jalvelix.Pages;

namespace PuzzleGame.Gestures;

internal class VerticalGesture : GestureBase, IDragGesture, IDisposable
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckViewBound(SlideUpContainerView view)
    {
        // For an orientation value that matches no case, neither branch runs and StartPosition
        // stays as it was.
        double boundX = UpperBoundPixel;

        switch (Orientation)
        {
            // Here the lower bound is a ceiling: a start position of 120 against a LowerBoundPixel
            // of 100 becomes 100, while 80 is left alone.
            case MenuOrientation.RightToLeft or MenuOrientation.BottomToTop:
                boundX = LowerBoundPixel;
                if (view.StartPosition > boundX)
                {
                    view.StartPosition = boundX;
                }

                break;
            // Here the upper bound is a floor: a start position below UpperBoundPixel is raised to
            // it, and anything above is kept.
            case MenuOrientation.LeftToRight or MenuOrientation.TopToBottom:
                boundX = UpperBoundPixel;
                if (view.StartPosition < boundX)
                {
                    view.StartPosition = boundX;
                }

                break;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateLayoutSize(SlideUpContainerView view)
    {
        // Each axis is checked on its own; when its option is not Short, the existing size request
        // is left unchanged, not reset.
        if (HorizontalOption == HorizontalFitOption.Short)
        {
            view.WidthRequest = HorizontalFitLength;
        }

        if (VerticalOption == VerticalFitOption.Short)
        {
            view.HeightRequest = VerticalFitLength;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DragBegin(double x, double y)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DragMoving(double x, double y)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckUpperBound()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ChecklowerBound()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DragFinished()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LayoutShowStatus()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LayoutHideStatus()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
    }
}
