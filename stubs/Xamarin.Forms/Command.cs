// Stand-in for Xamarin.Forms (not served here): the dependency service hands out the class that an assembly registered ([assembly: Dependency]) for an interface;
// a command runs its action when it is executed.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) => Implementor = implementorType;

        internal Type Implementor { get; }
    }

    public static class DependencyService
    {
        static readonly ConcurrentDictionary<Type, object> _Instances = new ConcurrentDictionary<Type, object>();

        public static T Get<T>() where T : class
            => (T)_Instances.GetOrAdd(typeof(T), t => AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetCustomAttributes(typeof(DependencyAttribute), false).Cast<DependencyAttribute>())
                .Select(d => d.Implementor)
                .Where(i => t.IsAssignableFrom(i))
                .Select(Activator.CreateInstance)
                .FirstOrDefault());

        public static T Resolve<T>() where T : class => Get<T>();
    }
}
