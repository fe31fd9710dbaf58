// Stand-in for Syncfusion's segmented control (Syncfusion.XForms.Buttons; paid, not used here): a view that
// tells its handlers which segment a person chose. Nothing is drawn.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfSegmentedControl : View
    {
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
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
