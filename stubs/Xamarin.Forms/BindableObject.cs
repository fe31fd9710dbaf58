// Stand-in for Xamarin.Forms (not served here): objects that carry a binding context, raise PropertyChanged
// and keep their bindings to it ({Binding Path}) up to date both ways.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public abstract class BindableObject : INotifyPropertyChanged
    {
        object _BindingContext;
        internal bool HasOwnBindingContext;
        readonly List<BindingExpression> _Bindings = new List<BindingExpression>();
        internal readonly Dictionary<BindableProperty, object> Values = new Dictionary<BindableProperty, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => _BindingContext;
            set
            {
                HasOwnBindingContext = value != null;
                SetInheritedBindingContext(value);
            }
        }

        internal void SetInheritedBindingContext(object value)
        {
            if (ReferenceEquals(_BindingContext, value))
                return;
            _BindingContext = value;
            foreach (var binding in _Bindings)
                binding.Apply();
            OnBindingContextChanged();
            OnPropertyChanged(nameof(BindingContext));
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void SetBinding(string targetProperty, Binding binding)
        {
            var expression = new BindingExpression(this, GetType().GetProperty(targetProperty), binding);
            _Bindings.Add(expression);
            expression.Apply();
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        // The value of a property that another class attaches (an attached property) is kept with the object.
        public void SetValue(BindableProperty property, object value)
        {
            Values[property] = value;
            OnPropertyChanged(property.PropertyName);
        }
    }

    public sealed class BindableProperty
    {
        internal BindableProperty(string propertyName) => PropertyName = propertyName;

        public string PropertyName { get; }

        /// <summary>
        /// Return type, declaring type and default value are all ignored here. In Xamarin.Forms the
        /// default value is what the property reads as until it is set.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null)
            => new BindableProperty(propertyName);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue)
            => new BindableProperty(propertyName);
    }

    public static class BindableObjectExtensions
    {
        /// <summary>
        /// The target here is the property of that name on the object's type, found by reflection,
        /// rather than the value Xamarin.Forms keeps for the bindable property itself.
        /// </summary>
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path)
            => self.SetBinding(targetProperty.PropertyName, new Binding(path));
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
    }
}
