// Stand-in for Xamarin.Forms.Platform.iOS (not served here): renderers are registered for the Forms
// elements that they would draw; the plain host draws nothing, so none is created.
using System;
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
    }

    public class ImageRenderer : UIView
    {
        public Image Element { get; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
        }
    }

    public class FormsUIImageView : UIImageView
    {
    }
}
