namespace Jalvelix.IContracts
{
    /// <summary>
    /// Records which pages are seen, where the platform registers it.
    /// </summary>
    public interface IAnalytics
    {
        /// <summary>
        /// Each call records one page view under the given name.
        /// </summary>
        void TrackPage(string page);
    }
}
