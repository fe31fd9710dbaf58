/*
 * A two-valued No/Yes setting, with No as the zero default.
 */
namespace Jalvelix.Enums
{
    public enum CloudKitSyncValueType
    {
        No = 0,
        Yes = 1
    }
}
