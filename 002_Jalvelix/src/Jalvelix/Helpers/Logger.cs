using System;
using System.Diagnostics;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// Reports what went wrong, and where, to the debug output.
    /// </summary>
    public static class Logger
    {
        public static void Report(Exception exception, string key, string value)
        {
            Debug.WriteLine($"{key} {value}: {exception}");
        }
    }
}
