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
        /// <summary>
        /// The action runs at once on the calling thread in this stub, unlike Xamarin.iOS, which
        /// runs it on the main thread.
        /// </summary>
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

        public static NSData FromArray(byte[] bytes) => new NSData { Bytes = bytes ?? new byte[0] };

        /// <summary>
        /// Only a local file path is read here, and the error is always null, even when no file
        /// exists and null is returned, unlike Xamarin.iOS, which reports the failure in the error.
        /// </summary>
        public static NSData FromUrl(NSUrl url, NSDataReadingOptions options, out NSError error)
        {
            error = null;
            return FromFile(url.Path);
        }

        public byte[] ToArray() => Bytes;

        public System.IO.Stream AsStream() => new System.IO.MemoryStream(Bytes, false);

        public static NSData FromFile(string path) => System.IO.File.Exists(path) ? new NSData { Bytes = System.IO.File.ReadAllBytes(path) } : null;
    }

    public class NSDictionary : NSObject
    {
        internal readonly System.Collections.Generic.Dictionary<string, NSObject> Values = new System.Collections.Generic.Dictionary<string, NSObject>();

        public NSObject this[NSString key] => Values.TryGetValue(key.ToString(), out var value) ? value : null;

        public nuint Count => (nuint)Values.Count;

        public bool ContainsKey(NSObject key) => Values.ContainsKey(key.ToString());
    }

    public enum NSDataReadingOptions : ulong
    {
        Mapped = 1,
        Uncached = 2
    }

    public class NSError : NSObject
    {
        public NSError() : this(new NSString("NSCocoaErrorDomain"), 0)
        {
        }

        public NSError(NSString domain, nint code)
        {
            Domain = domain;
            Code = code;
        }

        public static NSString LocalizedFailureReasonErrorKey { get; } = new NSString("NSLocalizedFailureReason");
        public static NSString LocalizedRecoverySuggestionErrorKey { get; } = new NSString("NSLocalizedRecoverySuggestion");

        public nint Code { get; }
        public NSString Domain { get; }
        public NSDictionary UserInfo { get; } = new NSDictionary();
        /// <summary>
        /// The text here is only the domain and the code, not the system's localized message.
        /// </summary>
        public string LocalizedDescription => $"{Domain} error {Code}";
        public string Description => LocalizedDescription;
        public override string ToString() => LocalizedDescription;
    }

    public class NSErrorException : Exception
    {
        public NSErrorException(NSError error) : base(error.LocalizedDescription)
        {
        }
    }

    public enum NSQualityOfService : long
    {
        UserInteractive = 33,
        UserInitiated = 25,
        Utility = 17,
        Background = 9,
        Default = -1
    }

    /// <summary>
    /// An operation that a queue runs: it runs at once, on the thread that adds it.
    /// </summary>
    public class NSOperation : NSObject
    {
        public NSQualityOfService QualityOfService { get; set; } = NSQualityOfService.Default;

        public virtual void Main()
        {
        }
    }

    public class NSOperationQueue : NSObject
    {
        public void AddOperation(NSOperation op) => op.Main();
    }

    public class NSSortDescriptor : NSObject
    {
        public NSSortDescriptor(string key, bool ascending)
        {
            Key = key;
            Ascending = ascending;
        }

        public string Key { get; }
        public bool Ascending { get; }
    }

    public enum NSSearchPathDirectory : ulong
    {
        DocumentDirectory = 9
    }

    public enum NSSearchPathDomain : ulong
    {
        User = 1
    }

    public static class NSSearchPath
    {
        // The app's documents are in its data folder.
        public static string[] GetDirectories(NSSearchPathDirectory directory, NSSearchPathDomain domainMask, bool expandTilde = true)
            => new[] { AppFolder.Path };
    }

    /// <summary>
    /// The app's data folder on this machine: the one that XAMARIN_ESSENTIALS_APPDATA names (as Xamarin.Essentials'
    /// FileSystem.AppDataDirectory reads it), else the app's folder under the user's local application data.
    /// </summary>
    internal static class AppFolder
    {
        public static string Path
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("XAMARIN_ESSENTIALS_APPDATA")
                    ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                                              System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "App");
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }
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

        /// <summary>
        /// The relative URL is ignored in this stub, unlike Xamarin.iOS, which resolves the path
        /// against it.
        /// </summary>
        public static NSUrl CreateFileUrl(string path, NSUrl relativeToUrl) => new NSUrl(path);

        /// <summary>
        /// The whole string becomes Path here, unlike Xamarin.iOS, which parses the URL so that
        /// Path holds only its path part.
        /// </summary>
        public static NSUrl FromString(string url) => new NSUrl(url);

        public static NSUrl FromFilename(string url) => new NSUrl(url);
    }

    public class NSBundle : NSObject
    {
        public static NSBundle MainBundle { get; } = new NSBundle();

        // The app's resources lie beside it.
        public string PathForResource(string name, string ofType)
            => System.IO.Path.Combine(AppContext.BaseDirectory, name + "." + ofType);
    }

    /// <summary>
    /// A condition on a record's values: TRUEPREDICATE, a value, "Key == %@", "Key >= %@" (and the other comparisons)
    /// with its argument, or several of them together.
    /// </summary>
    public class NSPredicate : NSObject
    {
        public NSPredicate()
        {
        }

        public NSPredicate(string predicateFormat) => PredicateFormat = predicateFormat;

        public string PredicateFormat { get; private set; }

        internal object[] Arguments { get; private set; } = new object[0];

        public static NSPredicate FromFormat(string predicateFormat) => new NSPredicate { PredicateFormat = predicateFormat };

        public static NSPredicate FromFormat(string predicateFormat, params NSObject[] arguments) => new NSPredicate { PredicateFormat = predicateFormat, Arguments = arguments };

        public static NSPredicate FromValue(bool value) => new NSPredicate { PredicateFormat = value ? "TRUEPREDICATE" : "FALSEPREDICATE" };

        /// <summary>
        /// Whether the values (by key) meet the condition.
        /// </summary>
        public virtual bool EvaluateWithObject(Func<string, NSObject> valueForKey)
        {
            var format = PredicateFormat?.Trim() ?? "TRUEPREDICATE";
            if (format == "TRUEPREDICATE")
                return true;
            if (format == "FALSEPREDICATE")
                return false;

            var match = System.Text.RegularExpressions.Regex.Match(format, @"^(\w+)\s*(==|!=|>=|<=|>|<|=)\s*%@$");
            if (!match.Success)
                throw new NotSupportedException($"The predicate '{format}' is not one this host answers.");
            var left = Comparable(valueForKey(match.Groups[1].Value));
            var right = Comparable(Arguments.Length > 0 ? Arguments[0] as NSObject : null);
            int order = left == null || right == null ? (left == right ? 0 : 1) : left.CompareTo(right);
            return match.Groups[2].Value switch
            {
                "==" or "=" => left != null && right != null ? order == 0 : left == right,
                "!=" => order != 0,
                ">=" => left != null && right != null && order >= 0,
                "<=" => left != null && right != null && order <= 0,
                ">" => left != null && right != null && order > 0,
                _ => left != null && right != null && order < 0,
            };
        }

        static IComparable Comparable(NSObject value) => value switch
        {
            null => null,
            NSString text => (string)text,
            NSNumber number => number.DoubleValue,
            NSDate date => ((DateTime)date).ToUniversalTime().Ticks,
            _ => value.ToString()
        };
    }

    public class NSCompoundPredicate : NSPredicate
    {
        NSPredicate[] _Subpredicates = new NSPredicate[0];

        public static NSCompoundPredicate CreateAndPredicate(NSPredicate[] subpredicates) => new NSCompoundPredicate { _Subpredicates = subpredicates };

        public override bool EvaluateWithObject(Func<string, NSObject> valueForKey)
        {
            foreach (var predicate in _Subpredicates)
                if (!predicate.EvaluateWithObject(valueForKey))
                    return false;
            return true;
        }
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
