using System.Diagnostics;
using System.Linq;
using Jalvelix.IContracts;
using Jalvelix.Services;

namespace Jalvelix.DataStores
{
    /// <summary>
    /// How long the app has run, in milliseconds, and the app's data that the iOS classes read.
    /// </summary>
    public static class LifeTimeManager
    {
        /// <summary>
        /// Starts when LifeTimeManager is first used, not necessarily at launch.
        /// </summary>
        static readonly Stopwatch _RunTime = Stopwatch.StartNew();

        public static long AppRunTime => _RunTime.ElapsedMilliseconds;

        /// <summary>
        /// Returns a new resolver on each call.
        /// </summary>
        public static FieldDataResolver FindFieldDataResolver() => new FieldDataResolver();
    }

    /// <summary>
    /// Reads values of the app's data for the iOS classes.
    /// </summary>
    public class FieldDataResolver
    {
        /// <summary>
        /// The name of the app's primary vehicle, the one its pages show first; null without one.
        /// </summary>
        public string GetVehicleNameValue()
        {
            // Blocks the calling thread until the vehicles load. With several primary vehicles,
            // the first one wins.
            var vehicles = ServiceContainer.Resolve<IVehicleAgent>().GetVehiclesAsync().GetAwaiter().GetResult();
            return vehicles.FirstOrDefault(v => v.IsPrimaryVehicle)?.Name;
        }
    }
}
