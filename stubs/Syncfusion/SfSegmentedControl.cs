// Stand-in for Syncfusion's segmented control (Syncfusion.XForms.Buttons; paid, not used here): a view that
// keeps its segments and tells its handlers which segment a person chose. Nothing is drawn.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfSegmentedControl : View
    {
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource { get; set; }

        // A person's tap on a segment.
        internal void SendSelectionChanged(int index) => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs { Index = index });
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public int Index { get; set; }
    }

    public class SfSegmentItem
    {
        public string Text { get; set; }
    }
}
