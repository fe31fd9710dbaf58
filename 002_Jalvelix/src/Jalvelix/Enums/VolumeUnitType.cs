namespace Jalvelix.Enums
{
    /// <summary>
    /// The unit the fuel volume was recorded in.
    /// </summary>
    public enum VolumeUnitType
    {
        GallonUom = 0,
        LitreUom = 1
    }
}
