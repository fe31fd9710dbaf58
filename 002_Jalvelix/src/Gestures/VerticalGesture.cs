/*
 * Declares a drag gesture for a slide-up container view, combining GestureBase with the
 * IDragGesture and IDisposable contracts. Every method body here is empty, so the drag callbacks,
 * the bound checks, the busy-status overlay calls and Dispose all return at once, keep no state
 * and need no call order.
 */
using Jalvelix.Gestures;
using System;
using System.Runtime.CompilerServices;
using Jalvelix.Pages;
using Xamarin.Forms;

namespace PuzzleGame.Gestures
{
    /// <summary>
    /// Lives in PuzzleGame.Gestures while importing Jalvelix.Gestures, so code that uses this class
    /// needs the PuzzleGame namespace.
    /// </summary>
    class VerticalGesture : GestureBase, IDragGesture, IDisposable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CheckViewBound(SlideUpContainerView view)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateLayoutSize(SlideUpContainerView view)
        {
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
        void CheckUpperBound()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ChecklowerBound()
        {
        }

        // Called when user lifts their finger after dragging
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DragFinished()
        {
        }

        // The following 2 methods are to display the overlay "IsBusy" status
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
}
