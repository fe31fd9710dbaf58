// Stand-in for Xamarin.Forms (not served here): the element tree. A child takes its parent's binding
// context unless it has one of its own; names (x:Name) are found up the tree.
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public abstract class Element : BindableObject
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        readonly List<Element> _Children = new List<Element>();
        Element _Parent;

        public string ClassId { get; set; }

        public string StyleId { get; set; }

        public Element Parent
        {
            get => _Parent;
            set
            {
                _Parent?._Children.Remove(this);
                _Parent = value;
                if (value == null)
                    return;
                value._Children.Add(this);
                if (!HasOwnBindingContext)
                    SetInheritedBindingContext(value.BindingContext);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in _Children.ToArray())
                if (!child.HasOwnBindingContext)
                    child.SetInheritedBindingContext(BindingContext);
        }
    }

    public abstract class VisualElement : Element
    {
        bool _IsVisible = true;

        protected VisualElement()
        {
            var behaviors = new System.Collections.ObjectModel.ObservableCollection<Behavior>();
            behaviors.CollectionChanged += (s, e) =>
            {
                foreach (Behavior behavior in e.NewItems ?? new Behavior[0])
                    behavior.AttachTo(this);
            };
            Behaviors = behaviors;
        }

        public IList<Behavior> Behaviors { get; }

        public bool IsVisible
        {
            get => _IsVisible;
            set { _IsVisible = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// IsEnabled, Opacity and BackgroundColor raise no PropertyChanged when set here, unlike
        /// their bindable counterparts in Xamarin.Forms.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        public double Opacity { get; set; } = 1;

        public Color BackgroundColor { get; set; }

        // Nothing is laid out: an element has no size.
        public Rectangle Bounds { get; set; }
    }

    public static class ViewExtensions
    {
        // Animations complete at once.
        public static System.Threading.Tasks.Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250)
        {
            // In Xamarin.Forms true means the animation was cancelled, and one that runs to its
            // end gives false; this stub also leaves the view where it is.
            return System.Threading.Tasks.Task.FromResult(true);
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            for (var e = element; e != null; e = e.Parent)
                if (e.Names.TryGetValue(name, out var found))
                    return (T)found;
            return default;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : System.Attribute
    {
        public ContentPropertyAttribute(string name) => Name = name;

        public string Name { get; }
    }
}
