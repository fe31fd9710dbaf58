/*
 * Two event kinds, Service at zero as the default and Other at one.
 */
namespace Jalvelix.Enums
{
    public enum JalvelixEventType
    {
        Service = 0,
        Other = 1
    }

}
