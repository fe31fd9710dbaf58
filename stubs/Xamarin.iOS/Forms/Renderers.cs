// Stand-in for Xamarin.Forms.Platform.iOS (not served here): renderers are registered for the Forms
// elements that they would draw; the plain host draws nothing, so none is created.
using System;
using System.ComponentModel;
using UIKit;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.iOS
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    // The renderer of an element: it would draw the element; here it is registered and never created.
    public class VisualElementRenderer<TElement> : UIView where TElement : VisualElement
    {
        public TElement Element { get; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    // The renderer of a view, with the native control that would show it.
    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : UIView
    {
        public TNativeView Control { get; }
    }

    public class ImageRenderer : ViewRenderer<Image, UIImageView>
    {
    }

    public class EntryRenderer : ViewRenderer<Entry, UITextField>
    {
    }

    public class EditorRenderer : ViewRenderer<Editor, UITextView>
    {
    }

    public class PickerRenderer : ViewRenderer<Picker, UITextField>
    {
    }

    public class DatePickerRenderer : ViewRenderer<DatePicker, UITextField>
    {
    }

    public class TimePickerRenderer : ViewRenderer<TimePicker, UITextField>
    {
    }

    public class ListViewRenderer : ViewRenderer<ListView, UITableView>
    {
    }

    public class FrameRenderer : VisualElementRenderer<Frame>
    {
    }

    // The source of a Forms table's rows.
    public class TableViewModelRenderer : UITableViewSource
    {
        public TableViewModelRenderer(TableView model)
        {
        }
    }

    public class UnEvenTableViewModelRenderer : TableViewModelRenderer
    {
        public UnEvenTableViewModelRenderer(TableView model) : base(model)
        {
        }
    }

    // The renderer of a tabbed page, a controller of its tabs.
    public class TabbedRenderer : UIViewController
    {
    }

    public class ScrollViewRenderer : UIScrollView
    {
        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
        }
    }

    public class FormsUIImageView : UIImageView
    {
    }
}
