namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The polarity of the TEOAE stimulus.</summary>
    public enum StimulusPolarity
    {
        Normal,
    }
}
