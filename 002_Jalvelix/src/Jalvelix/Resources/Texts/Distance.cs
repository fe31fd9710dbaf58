namespace Jalvelix.Resources.Texts
{
    /// <summary>
    /// The captions of the expense report's daily figure.
    /// </summary>
    public static class Distance
    {
        public static string DailyDriving => "Daily driving";
        public static string AnnualExpense => "Annual expense";
        /// <summary>
        /// The leading space lets it follow a number directly, e.g. 12 gives "12 mi".
        /// </summary>
        public static string Mile_S => " mi";
    }
}
