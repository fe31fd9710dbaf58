/*
 * Three outcomes for a save: Add at zero, then Update and NoChange.
 */
namespace Jalvelix.Enums
{
    public enum TransactionType
    {
        Add = 0,
        Update = 1,
        NoChange = 2
    }
}
