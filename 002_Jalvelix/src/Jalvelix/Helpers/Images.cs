namespace Jalvelix.Helpers
{
    /// <summary>
    /// The file names of the app's images.
    /// </summary>
    public static class Images
    {
        /// <summary>
        /// These hold file names only; a renamed image file needs its constant changed.
        /// </summary>
        public const string UtilityAll = "utility_all.png";
        public const string UtilityServicing = "utility_servicing.png";
        public const string UtilityFuelMethod = "utility_fuel_method.png";
    }
}
