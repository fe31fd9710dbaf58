/*
 * Keeps integer counts in memory under string keys, shared through the static Instance.
 */
using System.Collections.Generic;

namespace Jalvelix.DataStores
{
    /// <summary>
    /// The app's local settings: counts kept by name.
    /// </summary>
    public class ApplicationSettings
    {
        public const string REQUEST_COUNT = nameof(REQUEST_COUNT);

        readonly Dictionary<string, int> _Counts = new Dictionary<string, int>();

        public static ApplicationSettings Instance { get; } = new ApplicationSettings();

        public void SetCountLocalSetting(string key, int count)
        {
            // Indexer assignment adds a new key or overwrites the old count; a null key throws.
            _Counts[key] = count;
        }
    }
}
