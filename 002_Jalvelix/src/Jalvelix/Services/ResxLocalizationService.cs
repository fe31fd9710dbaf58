namespace Jalvelix.Services
{
    /// <summary>
    /// The app's strings, by their resource names.
    /// </summary>
    public static class ResxLocalizationService
    {
        public static string GetStringResource(string name)
        {
            return Resources.AppResources.ResourceManager.GetString(name);
        }
    }
}
