/*
 * Names for the app's text sizes; only normal text, numbered zero.
 */
namespace Jalvelix.Enums
{
    public enum FontSizeType
    {
        NormalText = 0
    }
}
