namespace Jalvelix.iOS
{
    public partial class AppDelegate
    {
        /// <summary>
        /// Whether the app turns with the device to landscape (the pickers set it back when they close).
        /// </summary>
        public static bool Landscape { get; set; }
    }
}
