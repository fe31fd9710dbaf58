/*
 * Captions for the expense pages. Some read their text from AppResources each time they are read,
 * so they follow the resource lookup. Others are fixed English literals that never change with it.
 */
namespace Jalvelix.Resources.Texts
{
    /// <summary>
    /// The captions of the expense pages.
    /// </summary>
    public static class Labels
    {
        public static string VehicleLabel => AppResources.Vehicle;
        public static string monthlyOut => "Monthly out";
        public static string general => "General";
    }

    public static class Texts
    {
        /// <summary>
        /// The resource text gets a colon and a space appended; a resource reading "Filter" gives
        /// "Filter: ".
        /// </summary>
        public static string filter => AppResources.Filter + ": ";
        public static string ThisFieldIsRequired => "This field is required";
    }

    public static class Phrases
    {
        public static string DescriptionTag => AppResources.Description;
    }

    public static class Calculations
    {
        public static string DailyCostString => "Daily cost";
        public static string Not_Available => "N/A";
        public static string DollarSignString => "$";
    }
}
