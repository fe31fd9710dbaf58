// Stand-in for Xamarin.Forms (not served here): a binding of an element's property to a path of its
// binding context. Each object on the path is watched; a two-way binding writes the element's value back.
using System;
using System.ComponentModel;
using System.Reflection;

namespace Xamarin.Forms
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay
    }

    public sealed class Binding
    {
        public Binding(string path, BindingMode mode = BindingMode.Default)
        {
            Path = path;
            Mode = mode;
        }

        public string Path { get; }
        public BindingMode Mode { get; }

        // The object the path starts from, in place of the element's binding context.
        public object Source { get; set; }
    }

    class BindingExpression
    {
        readonly BindableObject _Target;
        readonly PropertyInfo _Property;
        readonly Binding _Binding;
        readonly string[] _Path;
        INotifyPropertyChanged[] _Watched = new INotifyPropertyChanged[0];
        object _Leaf;
        bool _Applying;

        public BindingExpression(BindableObject target, PropertyInfo property, Binding binding)
        {
            _Target = target;
            _Property = property;
            _Binding = binding;
            _Path = string.IsNullOrEmpty(binding.Path) || binding.Path == "." ? new string[0] : binding.Path.Split('.');
            if (IsTwoWay)
                target.PropertyChanged += TargetChanged;
        }

        /// <summary>
        /// Under Default, the mode here comes from a [TwoWay] attribute on the target property.
        /// Xamarin.Forms takes the default binding mode given to the bindable property.
        /// </summary>
        bool IsTwoWay => _Binding.Mode == BindingMode.TwoWay
            || (_Binding.Mode == BindingMode.Default && _Property.GetCustomAttribute<TwoWayAttribute>() != null);

        public void Apply()
        {
            foreach (var watched in _Watched)
                watched.PropertyChanged -= SourceChanged;
            var watching = new System.Collections.Generic.List<INotifyPropertyChanged>();
            object value = _Binding.Source ?? _Target.BindingContext;
            _Leaf = null;
            for (int i = 0; i < _Path.Length && value != null; i++)
            {
                if (value is INotifyPropertyChanged notify)
                    watching.Add(notify);
                _Leaf = value;
                // Each path part is read as a plain property name, so an indexer part such as
                // Items[0] finds no property here and yields null, whereas Xamarin.Forms reads it.
                value = value.GetType().GetProperty(_Path[i])?.GetValue(value);
            }
            _Watched = watching.ToArray();
            foreach (var watched in _Watched)
                watched.PropertyChanged += SourceChanged;

            _Applying = true;
            try
            {
                _Property.SetValue(_Target, Convert(value, _Property.PropertyType));
            }
            finally
            {
                _Applying = false;
            }
        }

        void SourceChanged(object sender, PropertyChangedEventArgs e) => Apply();

        void TargetChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_Applying || e.PropertyName != _Property.Name || _Leaf == null || _Path.Length == 0)
                return;
            var source = _Leaf.GetType().GetProperty(_Path[_Path.Length - 1]);
            if (source?.SetMethod == null)
                return;
            object value;
            try
            {
                value = Convert(_Property.GetValue(_Target), source.PropertyType);
            }
            catch (Exception refused) when (refused is FormatException || refused is ArgumentException)
            {
                return; // a value that the source can't take (text that is no number) leaves it as it is
            }
            source.SetValue(_Leaf, value);
        }

        static object Convert(object value, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (underlying == typeof(string))
                return value.ToString();
            if (value is string text)
                return string.IsNullOrEmpty(text) ? null : TypeDescriptor.GetConverter(underlying).ConvertFromInvariantString(text);
            return System.Convert.ChangeType(value, underlying);
        }
    }

    /// <summary>The property binds both ways unless the binding says otherwise.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    sealed class TwoWayAttribute : Attribute
    {
    }
}
