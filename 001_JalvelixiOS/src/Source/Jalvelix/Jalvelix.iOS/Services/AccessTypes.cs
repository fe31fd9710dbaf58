namespace Jalvelix.Statics
{
    /// <summary>
    /// The folders of the app's data folder that the pickers keep the picked media in.
    /// </summary>
    public static class AccessTypes
    {
        public const string public_ = "public";
    }
}
