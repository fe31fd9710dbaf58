// Stand-in for Xamarin.iOS' Foundation and ObjCRuntime (the iOS host, not served here): plain objects.
using System;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) => Name = name;

        public string Name { get; }
    }

    public class NSObject
    {
        public void InvokeOnMainThread(Action action) => action();

        public bool IsKindOfClass(ObjCRuntime.Class cls) => cls != null && cls.Type.IsInstanceOfType(this);
    }

    public class NSData : NSObject
    {
        byte[] _Bytes;

        public static NSData FromFile(string path) => System.IO.File.Exists(path) ? new NSData { _Bytes = System.IO.File.ReadAllBytes(path) } : null;
    }

    public class NSDictionary : NSObject
    {
    }

    public class NSError : NSObject
    {
    }

    public class NSUrl : NSObject
    {
        public NSUrl(string path) => Path = path;

        public string Path { get; }

        public static NSUrl CreateFileUrl(string path, NSUrl relativeToUrl) => new NSUrl(path);

        public static NSUrl FromString(string url) => new NSUrl(url);
    }

    public class NSBundle : NSObject
    {
        public static NSBundle MainBundle { get; } = new NSBundle();

        // The app's resources lie beside it.
        public string PathForResource(string name, string ofType)
            => System.IO.Path.Combine(AppContext.BaseDirectory, name + "." + ofType);
    }

    public class NSPredicate : NSObject
    {
        public string PredicateFormat { get; private set; }

        public static NSPredicate FromFormat(string predicateFormat) => new NSPredicate { PredicateFormat = predicateFormat };
    }
}

namespace ObjCRuntime
{
    public class Class
    {
        public Class(Type type) => Type = type;

        internal Type Type { get; }
    }
}
