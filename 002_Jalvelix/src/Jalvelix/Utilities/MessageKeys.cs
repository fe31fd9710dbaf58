/*
 * Message key names; each constant's value equals its own name.
 */
namespace Jalvelix.Utilities
{
    public static class MessageKeys
    {
        public const string DeepLinkPage = nameof(DeepLinkPage);
    }
}
