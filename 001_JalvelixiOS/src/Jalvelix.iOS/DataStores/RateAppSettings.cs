using Jalvelix.Constants;

namespace Jalvelix.DataStores
{
    /// <summary>
    /// When the app asks for a review: after it has run this long, and while the mode lets it.
    /// </summary>
    public static class RateAppSettings
    {
        /// <summary>
        /// Five minutes in milliseconds: 5 × 60 × 1000 = 300000.
        /// </summary>
        public const long RateAppRunTimeMSeconds = 5 * 60 * 1000;

        public static RateAppMode Mode { get; set; }
    }
}
