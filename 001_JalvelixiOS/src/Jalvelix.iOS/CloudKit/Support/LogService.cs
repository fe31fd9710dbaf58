using System;

namespace Jalvelix.iOS.Helpers
{
    /// <summary>
    /// Writes what went wrong to the app's log.
    /// </summary>
    public class LogService
    {
        public void Log(Exception exception)
        {
            System.Diagnostics.Debug.WriteLine($"Jalvelix: {exception.Message}");
        }
    }

    public static class ObjectExtensions
    {
        public static bool IsNull(this object value) => value == null;

        /// <summary>
        /// The object's values as JSON, for the log.
        /// </summary>
        public static string ToJson(this object value) => System.Text.Json.JsonSerializer.Serialize(value, value.GetType());
    }
}
