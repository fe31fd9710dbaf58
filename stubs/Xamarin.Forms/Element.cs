// Stand-in for Xamarin.Forms (not served here): the element tree, with its names (x:Name).
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public abstract class Element : BindableObject
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public Element Parent { get; set; }
    }

    public abstract class VisualElement : Element
    {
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
}

namespace Xamarin.Forms
{
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : System.Attribute
    {
        public ContentPropertyAttribute(string name) => Name = name;

        public string Name { get; }
    }
}
