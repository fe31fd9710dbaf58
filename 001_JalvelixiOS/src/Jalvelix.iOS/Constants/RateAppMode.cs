/*
 * The two values RateAppSettings.Mode can take: Automatic or Settings.
 */
namespace Jalvelix.Constants
{
    public enum RateAppMode
    {
        Automatic = 0,
        Settings = 1
    }
}
