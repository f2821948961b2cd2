namespace ZALNERO.AUD.AUDCommon.Enums
{
    /// <summary>
    /// Intensity relative to a reference level.
    /// </summary>
    public enum IntensityLevels
    {
        Plus_five
    }
}
