namespace Jalvelix.Resources.Texts
{
    /// <summary>
    /// The currency sign of the expense report's sums.
    /// </summary>
    public static class Currency
    {
        /// <summary>
        /// Fixed and not localized, so sums show a dollar sign in every culture.
        /// </summary>
        public static string DollarSign => "$";
    }
}
