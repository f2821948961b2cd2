namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Where the ambient-noise limits come from. Stored by name.
    /// </summary>
    public enum AmbientNoiseStandard
    {
        Custom
    }
}
