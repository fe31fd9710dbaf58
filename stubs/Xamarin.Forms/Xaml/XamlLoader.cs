// Stand-in for Xamarin.Forms' XAML loader (not served here): builds the element tree of an embedded .xaml
// onto the object whose InitializeComponent() calls it: elements (with their x:Arguments), attribute values,
// bindings (with a named element as their source), references to named elements (x:Reference; a template's
// elements find the names of the page that holds it), event handlers, names.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions
    {
        /// <summary>
        /// Only Compile is defined in this stub, while Xamarin.Forms' XamlCompilationOptions also
        /// has Skip.
        /// </summary>
        Compile = 2
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The option is dropped in this stub, unlike Xamarin.Forms, whose attribute keeps it in
        /// its XamlCompilationOptions property.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class XamlResourceIdAttribute : Attribute
    {
        /// <summary>
        /// The arguments are dropped in this stub, unlike Xamarin.Forms, whose attribute keeps
        /// them; XamlResources finds a page's XAML by scanning for its x:Class instead.
        /// </summary>
        public XamlResourceIdAttribute(string resourceId, string path, Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath) { }
    }

    public static class Extensions
    {
        const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        const string XNs = "http://schemas.microsoft.com/winfx/2009/xaml";

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var root = XamlResources.For(callingType);
            Apply(view, root, view as Element, callingType.Assembly);
            return view;
        }

        static void Apply(object target, XElement node, Element root, Assembly assembly, Element outer = null)
        {
            foreach (var attribute in node.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name.NamespaceName == XNs)
                {
                    if (attribute.Name.LocalName == "Name" && root != null)
                        root.Names[attribute.Value] = target;
                    continue;
                }
                SetMember(target, attribute.Name.LocalName, attribute.Value, root, outer);
            }
            foreach (var child in node.Elements().Where(c => c.Name.NamespaceName != XNs))
            {
                var local = child.Name.LocalName;
                var dot = local.IndexOf('.');
                if (dot > 0)
                {
                    var property = target.GetType().GetProperty(local.Substring(dot + 1));
                    foreach (var item in child.Elements())
                        AddOrSet(target, property, Create(item, root, assembly, outer));
                    continue;
                }
                AddOrSet(target, ContentProperty(target.GetType()), Create(child, root, assembly, outer));
            }
        }

        static object Create(XElement node, Element root, Assembly assembly, Element outer = null)
        {
            if (node.Name == XName.Get("String", XNs))
                return node.Value;
            var type = Resolve(node.Name, assembly);
            if (type == typeof(DataTemplate))
            {
                var content = node.Elements().Single();
                return new DataTemplate(() => Create(content, null, assembly, root ?? outer));
            }
            var arguments = node.Element(XName.Get("Arguments", XNs))?.Elements().Select(Argument).ToArray();
            var instance = Activator.CreateInstance(type, arguments);
            Apply(instance, node, root ?? instance as Element, assembly, outer);
            return instance;
        }

        // A constructor argument (x:Arguments): x:String or x:Int32.
        static object Argument(XElement node)
        {
            // Only x:Int32 is parsed here, so any other x: primitive such as x:Double or x:Boolean
            // is passed on as its text, unlike Xamarin.Forms, which converts each to its type.
            return node.Name == XName.Get("Int32", XNs) ? int.Parse(node.Value) : node.Value;
        }

        static void AddOrSet(object target, PropertyInfo property, object value)
        {
            if (property.GetValue(target) is IList list && !(value is IList))
                list.Add(value);
            else
                property.SetValue(target, value);
            if (value is Element element && target is Element parent && element.Parent == null)
                element.Parent = parent;
        }

        static PropertyInfo ContentProperty(Type type)
        {
            var attribute = type.GetCustomAttribute<ContentPropertyAttribute>(true)
                ?? throw new InvalidOperationException(type.Name + " takes no content");
            return type.GetProperty(attribute.Name);
        }

        static void SetMember(object target, string name, string value, Element root, Element outer)
        {
            var type = target.GetType();
            var ev = type.GetEvent(name);
            if (ev != null)
            {
                var handler = root.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, root, handler));
                return;
            }
            var property = type.GetProperty(name) ?? throw new MissingMemberException(type.Name, name);
            // Only x:Reference and Binding are recognised as markup extensions here, so any other,
            // such as StaticResource, reaches the type converter as raw text, unlike
            // Xamarin.Forms, which resolves it.
            if (value.StartsWith("{x:Reference"))
            {
                property.SetValue(target, Reference(value.Substring(12), root, outer));
                return;
            }
            if (value.StartsWith("{Binding"))
            {
                var arguments = value.Substring(8).TrimEnd('}').Split(',').Select(a => a.Trim()).ToList();
                var path = arguments.FirstOrDefault(a => a.Length > 0 && !a.Contains("=")) ?? arguments.FirstOrDefault(a => a.StartsWith("Path="))?.Substring(5);
                var mode = arguments.FirstOrDefault(a => a.StartsWith("Mode="))?.Substring(5);
                var source = arguments.FirstOrDefault(a => a.StartsWith("Source={x:Reference"))?.Substring(19);
                ((BindableObject)target).SetBinding(name, new Binding(path, mode == null ? BindingMode.Default : (BindingMode)Enum.Parse(typeof(BindingMode), mode))
                {
                    Source = source == null ? null : Reference(source, root, outer)
                });
                return;
            }
            property.SetValue(target, Convert(value, property.PropertyType));
        }

        // The element named in an x:Reference, in the element's own XAML, else in the page that holds its template.
        static object Reference(string name, Element root, Element outer)
        {
            name = name.TrimEnd('}').Trim();
            return root?.FindByName<object>(name) ?? outer?.FindByName<object>(name);
        }

        internal static object Convert(string value, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
                return value;
            var converter = TypeDescriptor.GetConverter(type);
            return converter.ConvertFromInvariantString(value);
        }

        static Type Resolve(XName name, Assembly assembly)
        {
            if (name.NamespaceName == FormsNs)
                return typeof(Element).Assembly.GetType("Xamarin.Forms." + name.LocalName, true);
            var parts = name.NamespaceName.Substring("clr-namespace:".Length).Split(';');
            var from = parts.Length > 1 ? Assembly.Load(parts[1].Substring("assembly=".Length)) : assembly;
            return from.GetType(parts[0] + "." + name.LocalName, true);
        }
    }
}

namespace Xamarin.Forms.Internals
{
    /// <summary>The embedded .xaml whose x:Class is a type.</summary>
    static class XamlResources
    {
        const string XNs = "http://schemas.microsoft.com/winfx/2009/xaml";
        static readonly ConcurrentDictionary<Type, XElement> _Documents = new ConcurrentDictionary<Type, XElement>();

        internal static XElement For(Type type) => _Documents.GetOrAdd(type, Find);

        static XElement Find(Type type)
        {
            foreach (var name in type.Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml")))
            {
                using (var stream = type.Assembly.GetManifestResourceStream(name))
                {
                    var root = XDocument.Load(stream).Root;
                    if ((string)root.Attribute(XName.Get("Class", XNs)) == type.FullName)
                        return root;
                }
            }
            throw new FileNotFoundException("No XAML holds x:Class " + type.FullName);
        }
    }
}
