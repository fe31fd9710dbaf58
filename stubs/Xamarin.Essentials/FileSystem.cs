// Stand-in for Xamarin.Essentials (not served here). The app's data folder is a real folder on this machine:
// the one that XAMARIN_ESSENTIALS_APPDATA names, else the user's local application data folder.
using System;
using System.IO;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("XAMARIN_ESSENTIALS_APPDATA")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                                    Assembly.GetEntryAssembly()?.GetName().Name ?? "App");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}

namespace Xamarin.Essentials
{
    public class FileResult
    {
    }
}
