/*
 * Media file kinds coded 0 to 6, where All at zero is the default.
 */
namespace Jalvelix.Enums
{
    public enum MediaFileType
    {
        All = 0,
        Unknown = 1,
        Image = 2,
        Video = 3,
        Document = 4,
        Audio = 5,
        Contact = 6
    }
}
