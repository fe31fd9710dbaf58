using Foundation;

namespace Jalvelix.iOS.Manager
{
    /// <summary>
    /// What the app does with an error that iCloud answered: it writes it to the log.
    /// </summary>
    public static class ErrorHandling
    {
        public static void HandleResponse(NSError error)
        {
            System.Diagnostics.Debug.WriteLine($"CloudKit: {error?.LocalizedDescription}");
        }
    }
}
