/*
 * How a media item changed: added, deleted or changed, with Added at zero.
 */
namespace Jalvelix.Enums
{
    public enum MediaChangeType
    {
        Added = 0,
        Deleted = 1,
        Changed = 2
    }
}
