using System.Diagnostics;

namespace Jalvelix.DataStores
{
    /// <summary>
    /// How long the app has run, in milliseconds.
    /// </summary>
    public static class LifeTimeManager
    {
        static readonly Stopwatch _RunTime = Stopwatch.StartNew();

        public static long AppRunTime => _RunTime.ElapsedMilliseconds;
    }
}
