// Stand-in for MVVM Light's SimpleIoc (GalaSoft.MvvmLight.Ioc, not served here): the default container, which
// creates an instance of the class asked for the first time it is asked for, and hands that one out after.
using System;
using System.Collections.Concurrent;

namespace GalaSoft.MvvmLight.Ioc
{
    public class SimpleIoc
    {
        readonly ConcurrentDictionary<Type, object> _Instances = new ConcurrentDictionary<Type, object>();

        public static SimpleIoc Default { get; } = new SimpleIoc();

        public T GetInstance<T>() => (T)_Instances.GetOrAdd(typeof(T), type => Activator.CreateInstance(type));
    }
}
