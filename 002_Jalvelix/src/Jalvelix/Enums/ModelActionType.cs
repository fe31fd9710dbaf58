namespace Jalvelix.Enums
{
    /// <summary>
    /// Whether a preference is added or edited.
    /// </summary>
    public enum ModelActionType
    {
        ADD = 0,
        EDIT = 1
    }
}
