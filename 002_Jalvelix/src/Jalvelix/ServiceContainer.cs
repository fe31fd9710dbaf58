using System;
using System.Collections.Generic;

namespace Jalvelix.Services
{
    /// <summary>
    /// The app's composition: what App registers, the pages and view models resolve.
    /// </summary>
    public static class ServiceContainer
    {
        static readonly Dictionary<Type, Func<object>> _Services = new Dictionary<Type, Func<object>>();

        public static void Register<T>(Func<T> create) where T : class
        {
            _Services[typeof(T)] = create;
        }

        public static T Resolve<T>() where T : class
        {
            return (T)_Services[typeof(T)]();
        }
    }
}
