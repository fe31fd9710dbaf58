/*
 * The intro texts, read from AppResources on every access rather than cached.
 */
namespace Jalvelix.Resources
{
    /// <summary>
    /// The intro's texts.
    /// </summary>
    internal static class WalkthruResources
    {
        public static string Message => AppResources.WelconeToJalvelix;

        public static string GetStarted => AppResources.GetStarted;
    }
}
