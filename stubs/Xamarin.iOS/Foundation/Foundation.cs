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

    public class NSObject : IDisposable
    {
        public void InvokeOnMainThread(Action action) => action();

        public bool IsKindOfClass(ObjCRuntime.Class cls) => cls != null && cls.Type.IsInstanceOfType(this);

        // The host holds no native object to let go of.
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class NSData : NSObject
    {
        internal byte[] Bytes { get; set; } = new byte[0];

        public System.IO.Stream AsStream() => new System.IO.MemoryStream(Bytes, false);

        public static NSData FromFile(string path) => System.IO.File.Exists(path) ? new NSData { Bytes = System.IO.File.ReadAllBytes(path) } : null;
    }

    public class NSDictionary : NSObject
    {
        internal readonly System.Collections.Generic.Dictionary<string, NSObject> Values = new System.Collections.Generic.Dictionary<string, NSObject>();

        public NSObject this[NSString key] => Values.TryGetValue(key.ToString(), out var value) ? value : null;
    }

    public class NSError : NSObject
    {
    }

    public class NSUrl : NSObject
    {
        public NSUrl(string path) => Path = path;

        public NSUrl(string path, bool isDir) => Path = path;

        public string Path { get; }

        public string PathExtension => System.IO.Path.GetExtension(Path)?.TrimStart('.');

        public static NSString IsExcludedFromBackupKey { get; } = new NSString("NSURLIsExcludedFromBackupKey");

        // The host keeps no resource values.
        public bool SetResource(NSString key, NSObject value) => true;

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
